// Entitas generated layer for the components in src/, in the shape of the code generator's output.

/// <summary>
/// Puts a component into the ui pool.
/// </summary>
public class UiAttribute : Entitas.CodeGenerator.PoolAttribute
{
    public UiAttribute() : base("Ui")
    {
    }
}
