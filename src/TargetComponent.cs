/*
 * Field-less component marking the single target entity.
 */
using UnityEngine;
using Entitas;

[Core]
[Entitas.CodeGenerator.SingleEntity]
public class TargetComponent : IComponent {
}
