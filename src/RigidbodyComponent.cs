/*
 * Core component storing a linear velocity vector and an angular velocity value.
 */
using Entitas;
using UnityEngine;

[Core]
public class RigidbodyComponent : IComponent
{
    public CustomVector3 velocity;
    public float angularVelocity;
}
