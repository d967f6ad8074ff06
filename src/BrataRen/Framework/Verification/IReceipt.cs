namespace BrataRen.Framework.Verification
{
    /// <summary>
    /// A store receipt as it is sent for verification.
    /// </summary>
    public interface IReceipt
    {
        string appId { get; set; }
        string appVersion { get; set; }
        string bundleId { get; set; }
        string productId { get; set; }
        string receipt { get; set; }
        string userId { get; set; }
    }
}
