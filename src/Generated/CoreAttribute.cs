// Entitas generated layer for the components in src/, in the shape of the code generator's output.

/// <summary>
/// Puts a component into the core pool.
/// </summary>
public class CoreAttribute : Entitas.CodeGenerator.PoolAttribute
{
    public CoreAttribute() : base("Core")
    {
    }
}
