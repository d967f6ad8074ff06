namespace BrataRen.Framework.Services
{
    /// <summary>
    /// A part of the game that GameServices creates and drives: every provider's Awake runs first,
    /// then every Start; Destroy when the services shut down.
    /// </summary>
    public interface IProvider
    {
        void Awake();
        void Start();
        void Destroy();
    }
}
