using Entitas;

/// <summary>
/// Flag component; added when the target rests on the ground of a challenge level.
/// </summary>
[Core]
public class ChallengeCompletedComponent : IComponent
{
}
