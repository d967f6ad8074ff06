namespace BrataRen.Framework.Bridge
{
    /// <summary>
    /// Level editor events published through EventBridge. PIECE_GENERATED: {"piece": GameObject}.
    /// </summary>
    public enum LevelEditorEvent
    {
        PIECE_GENERATED
    }
}
