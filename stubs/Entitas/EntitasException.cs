// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System;

namespace Entitas
{
    /// <summary>
    /// Raised when an entity, group or pool is used against its rules (a second component of one
    /// kind, a missing component, a second single entity, an entity the pool does not hold).
    /// </summary>
    public class EntitasException : Exception
    {
        public EntitasException(string message) : base(message)
        {
        }
    }
}
