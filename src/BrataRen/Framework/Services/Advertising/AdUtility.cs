using System.Collections.Generic;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Sends the ad adapter's impressions, clicks and failures to analytics as "ads" events. Until an
    /// analytics provider is registered, nothing is sent.
    /// </summary>
    public class AdUtility
    {
        private const string AD_EVENT_NAME = "ads";

        private IAnalytics _analytics;

        public void RegisterProvider(IAnalytics provider)
        {
            _analytics = provider;
        }

        /// <summary>
        /// Null network and ad types are left out of the payload.
        /// </summary>
        public void TrackAdEvent(string eventName, string unitType, string networkType, string adType)
        {
            if (_analytics == null)
            {
                return;
            }

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", eventName);
            payload.Add("unit", unitType);
            if (networkType != null)
            {
                payload.Add("network", networkType);
            }
            if (adType != null)
            {
                payload.Add("ad_type", adType);
            }
            _analytics.TrackEvent(AD_EVENT_NAME, payload);
        }
    }
}
