// Replacement for the Entitas library (entity component system), written from the game's own calls.

namespace Entitas
{
    /// <summary>
    /// Marker for every component class; an entity holds at most one component per index.
    /// </summary>
    public interface IComponent
    {
    }
}
