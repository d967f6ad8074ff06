namespace BrataRen.Framework.Services.StoreSystem
{
    /// <summary>
    /// One queued call to the billing SDK. Execute subscribes to the SDK's answer and makes the call;
    /// Destroy unsubscribes.
    /// </summary>
    public interface IStoreRequest
    {
        void Execute();
        void Destroy();
    }
}
