// Entitas generated layer for the components in src/, in the shape of the code generator's output.

/// <summary>
/// The project's two pools, each created on first use.
/// </summary>
public static class Pools
{
    static Entitas.Pool _core;
    static Entitas.Pool _ui;

    public static Entitas.Pool core => _core ??= new Entitas.Pool(CoreComponentIds.TotalComponents);
    public static Entitas.Pool ui => _ui ??= new Entitas.Pool(UiComponentIds.TotalComponents);
}
