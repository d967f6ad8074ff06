// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

/// <summary>
/// The project's two pools, each created on first use.
/// </summary>
public static class Pools
{
    static Entitas.Pool _core;
    static Entitas.Pool _ui;

    public static Entitas.Pool core
    {
        get
        {
            if (_core == null)
            {
                _core = new Entitas.Pool(CoreComponentIds.TotalComponents);
            }
            return _core;
        }
    }

    public static Entitas.Pool ui
    {
        get
        {
            if (_ui == null)
            {
                _ui = new Entitas.Pool(UiComponentIds.TotalComponents);
            }
            return _ui;
        }
    }
}
