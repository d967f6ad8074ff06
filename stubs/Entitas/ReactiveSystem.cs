// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Wraps an IReactiveSystem: collects every entity added to the trigger's group (each once)
    /// and, on Execute, hands what was collected to the subsystem, only when there is something.
    /// Entities collected while the subsystem runs wait for the next Execute.
    /// </summary>
    public class ReactiveSystem : IExecuteSystem
    {
        readonly IReactiveExecuteSystem _subsystem;
        readonly List<Entity> _collectedEntities = new List<Entity>();
        readonly HashSet<Entity> _collectedSet = new HashSet<Entity>();

        internal ReactiveSystem(Pool pool, IReactiveSystem subsystem)
        {
            _subsystem = subsystem;
            pool.GetGroup(subsystem.trigger.trigger).OnEntityAdded += collectEntity;
        }

        internal IReactiveExecuteSystem subsystem
        {
            get { return _subsystem; }
        }

        public void Execute()
        {
            if (_collectedEntities.Count != 0)
            {
                var entities = new List<Entity>(_collectedEntities);
                Clear();
                _subsystem.Execute(entities);
            }
        }

        /// <summary>
        /// Forgets the collected entities.
        /// </summary>
        internal void Clear()
        {
            _collectedEntities.Clear();
            _collectedSet.Clear();
        }

        void collectEntity(Group group, Entity entity, int index, IComponent component)
        {
            if (_collectedSet.Add(entity))
            {
                _collectedEntities.Add(entity);
            }
        }
    }
}
