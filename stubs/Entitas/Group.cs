// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// The entities of one pool that its matcher accepts, kept up to date by the pool. Events carry
    /// the component that caused the change: the added one, or the removed one on removal.
    /// </summary>
    public class Group
    {
        public delegate void GroupChanged(Group group, Entity entity, int index, IComponent component);

        public event GroupChanged OnEntityAdded;
        public event GroupChanged OnEntityRemoved;

        readonly IMatcher _matcher;
        readonly List<Entity> _entities = new List<Entity>();
        readonly HashSet<Entity> _entitySet = new HashSet<Entity>();
        Entity[] _entitiesCache;

        internal Group(IMatcher matcher)
        {
            _matcher = matcher;
        }

        /// <summary>
        /// Adds a matching entity without raising events (used when the group is first filled).
        /// </summary>
        internal void HandleEntitySilently(Entity entity)
        {
            if (_matcher.Matches(entity))
            {
                addEntity(entity);
            }
        }

        internal void HandleEntity(Entity entity, int index, IComponent component)
        {
            if (_matcher.Matches(entity))
            {
                if (addEntity(entity) && OnEntityAdded != null)
                {
                    OnEntityAdded(this, entity, index, component);
                }
            }
            else if (removeEntity(entity) && OnEntityRemoved != null)
            {
                OnEntityRemoved(this, entity, index, component);
            }
        }

        /// <summary>
        /// A replaced component of a member: removed with the previous component, then added with
        /// the new one.
        /// </summary>
        internal void UpdateEntity(Entity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (_entitySet.Contains(entity))
            {
                if (OnEntityRemoved != null)
                {
                    OnEntityRemoved(this, entity, index, previousComponent);
                }
                if (OnEntityAdded != null)
                {
                    OnEntityAdded(this, entity, index, newComponent);
                }
            }
        }

        internal void RemoveAllEventHandlers()
        {
            OnEntityAdded = null;
            OnEntityRemoved = null;
        }

        public Entity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = _entities.ToArray();
            }
            return _entitiesCache;
        }

        /// <summary>
        /// The only entity, or null when empty; more than one is an error.
        /// </summary>
        public Entity GetSingleEntity()
        {
            if (_entities.Count == 1)
            {
                return _entities[0];
            }
            if (_entities.Count == 0)
            {
                return null;
            }
            throw new EntitasException("Group with matcher " + _matcher + " holds " + _entities.Count + " entities, expected a single one.");
        }

        bool addEntity(Entity entity)
        {
            if (!_entitySet.Add(entity))
            {
                return false;
            }
            _entities.Add(entity);
            _entitiesCache = null;
            return true;
        }

        bool removeEntity(Entity entity)
        {
            if (!_entitySet.Remove(entity))
            {
                return false;
            }
            _entities.Remove(entity);
            _entitiesCache = null;
            return true;
        }

        public override string ToString()
        {
            return "Group(" + _matcher + ")";
        }
    }
}
