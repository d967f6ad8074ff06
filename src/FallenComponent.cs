using Entitas;

/// <summary>
/// Flag component; marks a clickable piece that has left the border.
/// </summary>
[Core]
public class FallenComponent : IComponent
{
}
