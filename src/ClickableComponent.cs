/*
 * Empty Core-pool component, so an entity is tagged only by having it.
 */
using Entitas;
using UnityEngine;

[Core]
public class ClickableComponent : IComponent
{

}
