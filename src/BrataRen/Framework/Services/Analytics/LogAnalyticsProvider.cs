using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Verification;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// Stands in for the analytics backend, which cannot be had: every event and every revenue is
    /// recorded as one log line, "[Analytics] name {key=value, ...}".
    /// </summary>
    public class LogAnalyticsProvider : IAnalytics, IAnalyticsService, IProvider
    {
        private const string PREFIX = "[Analytics] ";

        public void TrackEvent(string eventName, Dictionary<string, string> payload)
        {
            string fields = payload == null ? string.Empty : string.Join(", ", payload.Select(entry => entry.Key + "=" + entry.Value).ToArray());
            Debug.Log(PREFIX + eventName + " {" + fields + "}");
        }

        public void TrackRevenue(int amountCents, IReceipt receipt)
        {
            Debug.Log(PREFIX + "revenue {amount_cents=" + amountCents + (receipt == null ? string.Empty : ", product=" + receipt.productId) + "}");
        }

        public void Awake()
        {
        }

        public void Start()
        {
        }

        public void Destroy()
        {
        }
    }
}
