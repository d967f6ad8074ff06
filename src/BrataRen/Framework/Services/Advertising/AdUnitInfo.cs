namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// One ad unit of the AdUnitIDStore table: its kind and the network's unit id.
    /// </summary>
    public class AdUnitInfo
    {
        public AdType adType;
        public string adUnitId;
    }
}
