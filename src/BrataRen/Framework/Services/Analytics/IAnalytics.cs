using System.Collections.Generic;
using BrataRen.Framework.Verification;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// Where the game sends its events and its revenue. The receipt may be null.
    /// </summary>
    public interface IAnalytics
    {
        void TrackEvent(string eventName, Dictionary<string, string> payload);
        void TrackRevenue(int amountCents, IReceipt receipt);
    }
}
