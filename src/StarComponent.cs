/*
 * Single UI-pool star count; each speed-mode checkpoint passed adds one.
 */
using Entitas;
using Entitas.CodeGenerator;

[SingleEntity]
[Ui]
public class StarComponent : IComponent
{
    public int value;
}
