namespace BrataRen.Framework.Verification
{
    /// <summary>
    /// A store receipt as it is sent for verification.
    /// </summary>
    public interface IReceipt
    {
        string productId { get; }
    }
}
