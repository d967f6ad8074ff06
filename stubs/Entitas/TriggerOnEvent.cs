// Replacement for the Entitas library (entity component system), written from the game's own calls.

namespace Entitas
{
    /// <summary>
    /// A reactive system's trigger: the entities that enter the group of this matcher (every
    /// caller uses OnEntityAdded; a replace of a member counts, since it re-adds the entity).
    /// </summary>
    public struct TriggerOnEvent
    {
        public readonly IMatcher trigger;

        public TriggerOnEvent(IMatcher trigger)
        {
            this.trigger = trigger;
        }
    }

    public static class IMatcherExtension
    {
        public static TriggerOnEvent OnEntityAdded(this IMatcher matcher)
        {
            return new TriggerOnEvent(matcher);
        }
    }
}
