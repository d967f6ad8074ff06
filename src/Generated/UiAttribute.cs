// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

/// <summary>
/// Puts a component into the ui pool.
/// </summary>
public class UiAttribute : Entitas.CodeGenerator.PoolAttribute
{
    public UiAttribute() : base("Ui")
    {
    }
}
