/*
 * Holds which booster band is being cleared, counting down to zero.
 */
using UnityEngine;
using Entitas;

[Core]
[Entitas.CodeGenerator.SingleEntity]
public class StartBoosterComponent : IComponent {
	public int iteration;
}
