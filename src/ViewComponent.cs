/*
 * Core-pool link to an entity's GameObject; transform reads through it, so gameObject must be set.
 */
using Entitas;
using UnityEngine;

[Core]
public class ViewComponent : IComponent
{
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }
}
