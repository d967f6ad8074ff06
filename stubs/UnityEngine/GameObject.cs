// Stand-in for the Unity engine: GameObject (active state, hierarchy, components; placeholders that complete themselves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NotCloned] internal Transform _transform;
        [NotCloned] internal readonly List<Component> _components = new List<Component>();
        [NotCloned] internal bool _activeSelf = true;
        [NotCloned] internal bool _isAsset;
        [NotCloned] internal bool _persistent;
        [NotCloned] internal bool _isPlaceholder;
        [NotCloned] internal int _placeholderDepth;
        private string _tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            _name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform._parent;
                return parent == null ? !_isAsset : parent._gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            // This stub stores any tag string and turns null into "Untagged", unlike Unity, which
            // throws when the tag is not defined in the project's tag list.
            set { _tag = value ?? "Untagged"; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            EngineLoop.ChangeActivation(this, () => _activeSelf = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return _transform;
            }
            if (type == typeof(RectTransform))
            {
                return EngineLoop.MakeRectTransform(this);
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas))
            {
                EngineLoop.MakeRectTransform(this);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = this;
            _components.Add(component);
            EngineLoop.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            if (_isPlaceholder && !_destroyed && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                object added = AddComponent(typeof(T));
                EngineLoop.FillPlaceholders((Component)added, _placeholderDepth + 1);
                // It stands for a component the scene held from load, whose Awake ran then.
                if (added is MonoBehaviour behaviour && !behaviour._awoken)
                {
                    behaviour._awoken = true;
                    EngineLoop.Send(behaviour, "Awake");
                }
                return (T)added;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length == 0 && _isPlaceholder && !_destroyed && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                // A placeholder completes itself: the scene's object has this component where the code finds it (also while its
                // menu is hidden, as the game reaches it then), so it is made on a child once and found there.
                if (GetComponentsInChildren<T>(true).Length == 0)
                {
                    EngineLoop.CreatePlaceholder(this, typeof(T).Name, typeof(T), _placeholderDepth + 1);
                }
                found = GetComponentsInChildren<T>(true);
            }
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go._isAsset)
            {
                return;
            }
            if (go._isAsset && !includeInactive && !go._activeSelf)
            {
                return;
            }
            foreach (Component c in go._components)
            {
                if (c is T t && !c._destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                CollectInChildren(child._gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                foreach (Component c in t._gameObject._components)
                {
                    if (c is T found && !c._destroyed)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// This stub matches only an object's whole name, unlike Unity, where a name containing '/'
        /// is read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
