/*
 * Second core-pool transform record: position, scale and Euler angles.
 */
using Entitas;

[Core]
public class StrokeTransformComponent : IComponent
{
    public CustomVector3 position;
    public CustomVector3 scale;
    public CustomVector3 eulerAngles;
}
