// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System;

namespace Entitas.CodeGenerator
{
    /// <summary>
    /// Base of the generated pool attributes ([Core], [Ui]) that say which pool a component belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PoolAttribute : Attribute
    {
        public PoolAttribute(string poolName)
        {
        }
    }
}
