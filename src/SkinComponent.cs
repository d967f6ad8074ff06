/*
 * Field-less marker component in the core pool.
 */
using UnityEngine;
using Entitas;

[Core]
public class SkinComponent : IComponent {
}
