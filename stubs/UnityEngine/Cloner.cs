// Stand-in for the Unity engine: Instantiate. Clones a hierarchy with its components and their field values (a
// shallow copy of each field, arrays and lists copied), pointing references into the original at the cloned objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root;
            EngineLoop.Suspend();
            try
            {
                root = CloneTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach ((Component from, Component to) in pairs)
                {
                    CopyFields(from, to, map);
                }
                if (position.HasValue)
                {
                    root._transform.position = position.Value;
                }
                if (rotation.HasValue)
                {
                    root._transform.rotation = rotation.Value;
                }
            }
            finally
            {
                EngineLoop.Resume();
            }
            EngineLoop.ActivateTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject clone = new GameObject(source.name);
            clone._activeSelf = source._activeSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            foreach (Component component in source._components)
            {
                if (component._destroyed)
                {
                    continue;
                }
                Component copy = clone.AddComponent(component.GetType());
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childClone = CloneTree(child._gameObject, map, pairs);
                childClone._transform._parent = clone._transform;
                clone._transform._children.Add(childClone._transform);
            }
            return clone;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                // Every instance field is copied unless marked NotCloned, private fields without
                // SerializeField included; Unity's Instantiate copies only serialized fields and
                // leaves the others at their initial values.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetCustomAttribute<NotClonedAttribute>() != null)
                    {
                        continue;
                    }
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is UnityEventBase)
            {
                // A UnityEvent field becomes a new, empty event, so its listeners are not copied;
                // Unity copies an event's persistent listeners to the clone.
                return Activator.CreateInstance(value.GetType(), true);
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
