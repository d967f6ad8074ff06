// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System;

namespace Entitas.CodeGenerator
{
    /// <summary>
    /// Marks a component of which a pool holds at most one entity; the generated layer then gives
    /// the pool xEntity/x/hasX members for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SingleEntityAttribute : Attribute
    {
    }
}
