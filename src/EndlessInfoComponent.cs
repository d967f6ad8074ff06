using Entitas;
using Entitas.CodeGenerator;

/// <summary>
/// The endless mode chosen in the main menu; NONE until one is chosen.
/// </summary>
[Ui, SingleEntity]
public class EndlessInfoComponent : IComponent
{
    public EndlessType type;
}
