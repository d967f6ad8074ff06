using Entitas;
using Entitas.CodeGenerator;

/// <summary>
/// The challenge being played: its catalog data and whether it is a normal, hard or daily one.
/// </summary>
[Core, SingleEntity]
public class ChallengeComponent : IComponent
{
    public ChallengeData data;
    public ChallengeType type;
}
