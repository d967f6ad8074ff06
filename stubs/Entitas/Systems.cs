// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Runs systems in the order they were added: Initialize once, Execute every step. A reactive
    /// system's wrapped subsystem is registered for Initialize when it implements it.
    /// </summary>
    public class Systems
    {
        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();

        public Systems Add(ISystem system)
        {
            var reactiveSystem = system as ReactiveSystem;
            var initializeSystem = reactiveSystem != null
                ? reactiveSystem.subsystem as IInitializeSystem
                : system as IInitializeSystem;
            if (initializeSystem != null)
            {
                _initializeSystems.Add(initializeSystem);
            }

            var executeSystem = system as IExecuteSystem;
            if (executeSystem != null)
            {
                _executeSystems.Add(executeSystem);
            }
            return this;
        }

        public void Initialize()
        {
            for (int i = 0; i < _initializeSystems.Count; i++)
            {
                _initializeSystems[i].Initialize();
            }
        }

        public void Execute()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                _executeSystems[i].Execute();
            }
        }

        /// <summary>
        /// Empties what every reactive system has collected.
        /// </summary>
        public void ClearReactiveSystems()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                var reactiveSystem = _executeSystems[i] as ReactiveSystem;
                if (reactiveSystem != null)
                {
                    reactiveSystem.Clear();
                }
            }
        }
    }
}
