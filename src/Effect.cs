/// <summary>
/// The game's sound effects. Each name is also the string key the game plays it by and the name of
/// its clip under Resources/Sounds.
/// </summary>
public enum Effect
{
    BLOCK_HIT,
    CHECKPOINT_PASSED,
    END,
    LEVEL_COMPLETED,
    MODE_SELECTED,
    NEW_HIGHSCORE,
    OBJECTIVE_BLOCK_HIT,
    OBJECTIVE_FALL,
    PLAY,
    REMOVE_BLOCK,
    REWARDED_BUTTON,
    SKIN_PURCHASED,
    STAR_GAINED,
    UI_TAP
}
