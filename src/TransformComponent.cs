/*
 * Core-pool entity transform as CustomVector3 position, scale and Euler angles.
 */
using Entitas;

[Core]
public class TransformComponent : IComponent
{
    public CustomVector3 position;
    public CustomVector3 scale;
    public CustomVector3 eulerAngles;
}
