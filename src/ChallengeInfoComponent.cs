using Entitas;
using Entitas.CodeGenerator;

/// <summary>
/// Result of the last challenge for the level completed and failed menus.
/// </summary>
[Ui, SingleEntity]
public class ChallengeInfoComponent : IComponent
{
    public int level;
    public ChallengeType type;
    public int starCount;
}
