using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// The analytics service as the framework's own services reach it through ServiceLocator.
    /// </summary>
    public interface IAnalyticsService
    {
        void TrackEvent(string eventName, Dictionary<string, string> payload);
    }
}
