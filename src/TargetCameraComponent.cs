/*
 * Holds the camera position recorded at the target's deepest whole depth.
 */
using UnityEngine;
using Entitas;

[Core]
[Entitas.CodeGenerator.SingleEntity]
public class TargetCameraComponent : IComponent {
	public CustomVector3 position;
}
