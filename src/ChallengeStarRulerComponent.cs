/*
 * Holds a challenge ruler star's trigger depth, enabled flag and number.
 */
using Entitas;

[Core]
public class ChallengeStarRulerComponent : IComponent {
	public int depth;
	public bool isEnabled;
	public int count;
}
