namespace BrataRen.Framework.Services
{
    /// <summary>
    /// A provider that depends on another provider, which is handed to it after construction.
    /// </summary>
    public interface IHasOPDependency<T>
    {
        void RegisterProvider(T provider);
    }
}
