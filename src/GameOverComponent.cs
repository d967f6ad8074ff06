/*
 * Field-less component held by at most one core entity.
 */
using UnityEngine;
using Entitas;

[Core]
[Entitas.CodeGenerator.SingleEntity]
public class GameOverComponent : IComponent {

}
