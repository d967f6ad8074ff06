/*
 * Holds the whole depth at which an endless-mode star is collected.
 */
using Entitas;

[Core]
public class StarRulerComponent : IComponent {
	public int depth;
}
