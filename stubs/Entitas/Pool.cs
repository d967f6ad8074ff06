// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Creates and destroys entities and keeps one group per matcher (equal matchers share it),
    /// updating the groups whenever an entity's components change. The generated layer (src/Generated)
    /// adds the members for single-entity components (xEntity, x, hasX, ReplaceX, isX) as extension
    /// members in the global namespace, since a partial class cannot span the two assemblies.
    /// </summary>
    public class Pool
    {
        readonly int _totalComponents;
        readonly List<Entity> _entities = new List<Entity>();
        readonly HashSet<Entity> _entitySet = new HashSet<Entity>();
        readonly HashSet<Entity> _retainedEntities = new HashSet<Entity>();
        readonly Dictionary<IMatcher, Group> _groups = new Dictionary<IMatcher, Group>();
        readonly List<Group>[] _groupsForIndex;
        int _creationIndex;

        public Pool(int totalComponents)
        {
            _totalComponents = totalComponents;
            _groupsForIndex = new List<Group>[totalComponents];
        }

        public Entity CreateEntity()
        {
            var entity = new Entity(_totalComponents, _creationIndex++);
            entity.Retain(this);
            _entities.Add(entity);
            _entitySet.Add(entity);
            entity.OnComponentAdded += updateGroupsComponentAddedOrRemoved;
            entity.OnComponentRemoved += updateGroupsComponentAddedOrRemoved;
            entity.OnComponentReplaced += updateGroupsComponentReplaced;
            entity.OnEntityReleased += onEntityReleased;
            return entity;
        }

        /// <summary>
        /// Removes every component (the groups raise their removed events with each one) and
        /// drops the entity. An entity still retained by another owner (an EntityLink) is kept
        /// aside until that owner releases it.
        /// </summary>
        public void DestroyEntity(Entity entity)
        {
            if (entity == null || !_entitySet.Remove(entity))
            {
                throw new EntitasException("Cannot destroy " + (entity == null ? "a null entity" : entity.ToString()) + ": the pool does not contain it.");
            }
            _entities.Remove(entity);

            entity.destroy();

            if (entity.retainCount == 1)
            {
                entity.RemoveAllOnEntityReleasedHandlers();
            }
            else
            {
                _retainedEntities.Add(entity);
            }
            entity.Release(this);
        }

        /// <summary>
        /// Destroys every entity. Entities still retained by another owner are an error: it is
        /// thrown once all are destroyed, and the pool forgets them so the next reset starts clean.
        /// </summary>
        void DestroyAllEntities()
        {
            var entities = _entities.ToArray();
            for (int i = 0; i < entities.Length; i++)
            {
                DestroyEntity(entities[i]);
            }

            if (_retainedEntities.Count != 0)
            {
                var retained = string.Join(", ", _retainedEntities);
                _retainedEntities.Clear();
                throw new EntitasException("Pool still had retained entities after destroying all: " + retained
                    + ". Release them (EntityLink.Unlink) before resetting the pool.");
            }
        }

        public bool HasEntity(Entity entity)
        {
            return entity != null && _entitySet.Contains(entity);
        }

        public Group GetGroup(IMatcher matcher)
        {
            Group group;
            if (!_groups.TryGetValue(matcher, out group))
            {
                group = new Group(matcher);
                for (int i = 0; i < _entities.Count; i++)
                {
                    group.HandleEntitySilently(_entities[i]);
                }
                _groups.Add(matcher, group);

                var indices = matcher.indices;
                for (int i = 0; i < indices.Length; i++)
                {
                    if (_groupsForIndex[indices[i]] == null)
                    {
                        _groupsForIndex[indices[i]] = new List<Group>();
                    }
                    _groupsForIndex[indices[i]].Add(group);
                }
            }
            return group;
        }

        /// <summary>
        /// Forgets every group and removes all handlers subscribed to them.
        /// </summary>
        void ClearGroups()
        {
            foreach (var group in _groups.Values)
            {
                group.RemoveAllEventHandlers();
            }
            _groups.Clear();
            for (int i = 0; i < _groupsForIndex.Length; i++)
            {
                _groupsForIndex[i] = null;
            }
        }

        /// <summary>
        /// Components are created new for each add or replace and never reused, so there is no
        /// component pool to empty.
        /// </summary>
        public void ClearComponentPools()
        {
        }

        /// <summary>
        /// Clears the groups (and so their handlers) first, so destroying the entities raises no
        /// group events; then destroys every entity and restarts the creation index.
        /// </summary>
        public void Reset()
        {
            ClearGroups();
            _creationIndex = 0;
            DestroyAllEntities();
        }

        /// <summary>
        /// Creates the system, hands it this pool when it wants one, and wraps a reactive system
        /// so that it collects on its trigger in this pool.
        /// </summary>
        public ISystem CreateSystem<T>() where T : ISystem, new()
        {
            ISystem system = new T();
            var setPool = system as ISetPool;
            if (setPool != null)
            {
                setPool.SetPool(this);
            }

            var reactiveSystem = system as IReactiveSystem;
            if (reactiveSystem != null)
            {
                return new ReactiveSystem(this, reactiveSystem);
            }
            return system;
        }

        void updateGroupsComponentAddedOrRemoved(Entity entity, int index, IComponent component)
        {
            var groups = _groupsForIndex[index];
            if (groups != null)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    groups[i].HandleEntity(entity, index, component);
                }
            }
        }

        void updateGroupsComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            var groups = _groupsForIndex[index];
            if (groups != null)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    groups[i].UpdateEntity(entity, index, previousComponent, newComponent);
                }
            }
        }

        void onEntityReleased(Entity entity)
        {
            entity.RemoveAllOnEntityReleasedHandlers();
            _retainedEntities.Remove(entity);
        }
    }
}
