// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;
using System.Text;

namespace Entitas
{
    /// <summary>
    /// Holds at most one component per index. Adding, removing and replacing raise the component
    /// events, through which the owning pool keeps its groups up to date. The generated layer
    /// (src/Generated) adds the typed members (AddX, ReplaceX, hasX, x, isX, IsX) as extension
    /// members in the global namespace, since a partial class cannot span the two assemblies.
    /// </summary>
    public class Entity
    {
        public delegate void EntityChanged(Entity entity, int index, IComponent component);
        public delegate void ComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);
        public delegate void EntityReleased(Entity entity);

        internal event EntityChanged OnComponentAdded;
        internal event EntityChanged OnComponentRemoved;
        internal event ComponentReplaced OnComponentReplaced;
        internal event EntityReleased OnEntityReleased;

        readonly IComponent[] _components;
        readonly HashSet<object> _owners = new HashSet<object>();
        readonly int _creationIndex;
        bool _isEnabled = true;

        internal Entity(int totalComponents, int creationIndex)
        {
            _components = new IComponent[totalComponents];
            _creationIndex = creationIndex;
        }

        internal int retainCount
        {
            get { return _owners.Count; }
        }

        public Entity AddComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot add component at index " + index + " to destroyed " + this + ".");
            }
            if (HasComponent(index))
            {
                throw new EntitasException("Cannot add component at index " + index + " to " + this + ": it already has one.");
            }

            _components[index] = component;
            if (OnComponentAdded != null)
            {
                OnComponentAdded(this, index, component);
            }
            return this;
        }

        public Entity RemoveComponent(int index)
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot remove component at index " + index + " from destroyed " + this + ".");
            }
            if (!HasComponent(index))
            {
                throw new EntitasException("Cannot remove component at index " + index + " from " + this + ": it has none.");
            }

            replaceComponent(index, null);
            return this;
        }

        /// <summary>
        /// Adds the component when the index is empty; otherwise swaps it in and raises
        /// OnComponentReplaced, on which every group holding the entity raises removed (old
        /// component) then added (new component).
        /// </summary>
        public Entity ReplaceComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot replace component at index " + index + " on destroyed " + this + ".");
            }

            if (HasComponent(index))
            {
                replaceComponent(index, component);
            }
            else if (component != null)
            {
                AddComponent(index, component);
            }
            return this;
        }

        void replaceComponent(int index, IComponent replacement)
        {
            var previousComponent = _components[index];
            _components[index] = replacement;
            if (replacement != null)
            {
                if (OnComponentReplaced != null)
                {
                    OnComponentReplaced(this, index, previousComponent, replacement);
                }
            }
            else if (OnComponentRemoved != null)
            {
                OnComponentRemoved(this, index, previousComponent);
            }
        }

        public IComponent GetComponent(int index)
        {
            if (!HasComponent(index))
            {
                throw new EntitasException("Cannot get component at index " + index + " from " + this + ": it has none.");
            }
            return _components[index];
        }

        public bool HasComponent(int index)
        {
            return _components[index] != null;
        }

        internal bool HasComponents(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] == null)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool HasAnyComponent(int[] indices)
        {
            for (int i = 0; i < indices.Length; i++)
            {
                if (_components[indices[i]] != null)
                {
                    return true;
                }
            }
            return false;
        }

        void RemoveAllComponents()
        {
            for (int i = 0; i < _components.Length; i++)
            {
                if (_components[i] != null)
                {
                    replaceComponent(i, null);
                }
            }
        }

        /// <summary>
        /// Removes every component (raising the removal events), drops the component events and
        /// disables the entity, which then takes no more components. It stays in its pool until the
        /// pool destroys it.
        /// </summary>
        public void destroy()
        {
            RemoveAllComponents();
            OnComponentAdded = null;
            OnComponentReplaced = null;
            OnComponentRemoved = null;
            _isEnabled = false;
        }

        /// <summary>
        /// Each owner retains once; the pool is the first owner.
        /// </summary>
        public Entity Retain(object owner)
        {
            if (!_owners.Add(owner))
            {
                throw new EntitasException(this + " is already retained by " + owner + ".");
            }
            return this;
        }

        public void Release(object owner)
        {
            if (!_owners.Remove(owner))
            {
                throw new EntitasException(this + " is not retained by " + owner + ".");
            }

            if (_owners.Count == 0 && OnEntityReleased != null)
            {
                OnEntityReleased(this);
            }
        }

        internal void RemoveAllOnEntityReleasedHandlers()
        {
            OnEntityReleased = null;
        }

        public override string ToString()
        {
            var text = new StringBuilder("Entity_").Append(_creationIndex).Append('(');
            var separator = string.Empty;
            for (int i = 0; i < _components.Length; i++)
            {
                if (_components[i] != null)
                {
                    var name = _components[i].GetType().Name;
                    if (name.EndsWith("Component"))
                    {
                        name = name.Substring(0, name.Length - "Component".Length);
                    }
                    text.Append(separator).Append(name);
                    separator = ", ";
                }
            }
            return text.Append(')').ToString();
        }
    }
}
