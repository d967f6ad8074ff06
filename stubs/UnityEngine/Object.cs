// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour, ScriptableObject and the attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    // Marks the stand-in's own bookkeeping fields, which Instantiate does not copy.
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotClonedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        [NotCloned] private static int _nextInstanceId = 1;
        [NotCloned] internal int _instanceId = _nextInstanceId++;
        [NotCloned] internal bool _destroyed;
        [NotCloned] internal bool _destroyPending;
        internal string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && _destroyed);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a._destroyed;
            bool bNull = ReferenceEquals(b, null) || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        // Destroy takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj == null || obj._destroyPending)
            {
                return;
            }
            obj._destroyPending = true;
            EngineLoop.QueueDestroy(obj);
        }

        /// <summary>
        /// Given a child, this stub marks the root of its hierarchy as persistent, whereas Unity
        /// warns that DontDestroyOnLoad only works for root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component component)
            {
                go = component.gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject._persistent = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = _nextInstanceId++;
            copy._destroyed = false;
            copy._destroyPending = false;
            return copy;
        }
    }

    public class Component : Object
    {
        [NotCloned] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            // Only enabling leads to a further call; turning a behaviour off just clears the flag
            // here, where Unity calls OnDisable on a MonoBehaviour.
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (value && this is MonoBehaviour behaviour && _gameObject != null)
                {
                    EngineLoop.Activate(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCloned] internal bool _awoken;
        [NotCloned] internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutine(this, routine);
        }

    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject created = (ScriptableObject)Activator.CreateInstance(type, true);
            created._name = "";
            return created;
        }
    }
}
