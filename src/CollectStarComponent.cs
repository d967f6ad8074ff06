/*
 * Field-less flag set on a star entity once it is collected.
 */
using UnityEngine;
using Entitas;

[Core]
public class CollectStarComponent : IComponent { }
