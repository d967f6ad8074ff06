namespace BrataRen.Framework.Bridge
{
    /// <summary>
    /// Game-wide events published through EventBridge.
    /// SHARE_SCREEN: {"texture": Texture2D, optional "shareIndex": int}.
    /// </summary>
    public enum GameEvent
    {
        SHARE_SCREEN,
        REWARDE_VIDEO_ANIMATION
    }
}
