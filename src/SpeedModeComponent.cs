/*
 * Single speed-mode state: running flag, seconds left, checkpoint ID and time cap.
 */
using Entitas;
using Entitas.CodeGenerator;

[Core]
[SingleEntity]
public class SpeedModeComponent : IComponent
{
    public bool isActive;
    public float remainingTime;
    public int lastCheckPoint;
    public int maxSecond;
}
