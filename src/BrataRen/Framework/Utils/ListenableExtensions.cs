namespace BrataRen.Framework.Utils
{
    public static class ListenableExtensions
    {
        /// <summary>
        /// Tells the listeners of key that it now holds value.
        /// </summary>
        public static void FireListeners<T>(this IListenable<T> listenable, object key, T value)
        {
            listenable.Broadcaster.Broadcast(key, value);
        }
    }
}
