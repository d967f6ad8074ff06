namespace BrataRen.Framework.Utils
{
    /// <summary>
    /// Something whose changes can be listened to per key, through its broadcaster.
    /// </summary>
    public interface IListenable<T>
    {
        EventBroadcaster<T> Broadcaster { get; }
    }
}
