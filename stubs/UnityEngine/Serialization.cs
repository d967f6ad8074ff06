// Stand-in for the Unity engine: the prefab/asset loader and its value rules
// (public and [SerializeField] fields; Vector2/3 as [x, y(, z)] or {x, y, z}; Color as {r, g, b, a}; enums by name or
// number; arrays and lists; serializable classes as objects; {"ref": "Child/Path"} and {"asset": "path"} in prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // Builds prefab templates and fills objects from JSON with the value rules above.
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        internal sealed class Context
        {
            internal GameObject Root;
        }

        internal static GameObject LoadPrefab(string json)
        {
            Resources.BuildingAsset++;
            EngineLoop.Suspend();
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    List<(Component, JsonElement)> pending = new List<(Component, JsonElement)>();
                    GameObject root = Build(document.RootElement, null, pending);
                    Context context = new Context { Root = root };
                    foreach ((Component component, JsonElement fields) in pending)
                    {
                        FillObject(component, fields, context);
                    }
                    return root;
                }
            }
            finally
            {
                EngineLoop.Resume();
                Resources.BuildingAsset--;
            }
        }

        private static GameObject Build(JsonElement element, Transform parent, List<(Component, JsonElement)> pending)
        {
            GameObject go = new GameObject(element.TryGetProperty("name", out JsonElement name) ? name.GetString() : "GameObject");
            if (element.TryGetProperty("active", out JsonElement active))
            {
                go._activeSelf = active.GetBoolean();
            }
            if (element.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (element.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.GetInt32();
            }
            if (element.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement description in components.EnumerateArray())
                {
                    string typeName = description.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning("Prefab " + go.name + ": no component type " + typeName);
                        continue;
                    }
                    Component component = go.AddComponent(type);
                    if (description.TryGetProperty("fields", out JsonElement fields))
                    {
                        pending.Add((component, fields));
                    }
                }
            }
            if (parent != null)
            {
                go._transform._parent = parent;
                parent._children.Add(go._transform);
            }
            Transform transform = go._transform;
            if (element.TryGetProperty("position", out JsonElement position))
            {
                transform._localPosition = (Vector3)ConvertValue(position, typeof(Vector3), null);
            }
            if (element.TryGetProperty("rotation", out JsonElement rotation))
            {
                transform._localRotation = Quaternion.Euler((Vector3)ConvertValue(rotation, typeof(Vector3), null));
            }
            if (element.TryGetProperty("scale", out JsonElement scale))
            {
                transform._localScale = (Vector3)ConvertValue(scale, typeof(Vector3), null);
            }
            if (element.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, transform, pending);
                }
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
                Type found = Search(name);
                if (found == null)
                {
                    LoadReferencedAssemblies();
                    found = Search(name);
                }
                _types[name] = found;
                return found;
            }
        }

        private static Type Search(string name)
        {
            Type simple = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (type.FullName == name)
                    {
                        return type;
                    }
                    if (simple == null && type.Name == name && typeof(Object).IsAssignableFrom(type))
                    {
                        simple = type;
                    }
                }
            }
            return simple;
        }

        private static void LoadReferencedAssemblies()
        {
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => AssemblyName.ReferenceMatchesDefinition(a.GetName(), name)))
                    {
                        Assembly.Load(name);
                    }
                }
                catch (Exception)
                {
                }
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().ToArray())
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    try
                    {
                        Assembly.Load(reference);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        internal static object Create(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        // Public and [SerializeField] instance fields, base classes included (the engine's own bases excepted).
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.GetCustomAttribute<NotClonedAttribute>() != null)
                    {
                        continue;
                    }
                    if (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        internal static void FillObject(object target, JsonElement element, Context context)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            List<FieldInfo> fields = SerializedFields(target.GetType());
            foreach (JsonProperty property in element.EnumerateObject())
            {
                FieldInfo field = fields.FirstOrDefault(f => f.Name == property.Name);
                if (field != null)
                {
                    field.SetValue(target, ConvertValue(property.Value, field.FieldType, context));
                    continue;
                }
                // Unity's serializer writes only fields, but here, while a prefab is being filled,
                // a public writable property with the JSON name is set as well.
                PropertyInfo setter = context == null ? null : target.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (setter != null && setter.CanWrite)
                {
                    setter.SetValue(target, ConvertValue(property.Value, setter.PropertyType, context));
                }
                else if (context != null || target is ScriptableObject)
                {
                    Debug.LogWarning(target.GetType().Name + " has no serialized field " + property.Name);
                }
            }
        }

        internal static object ConvertValue(JsonElement value, Type type, Context context)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("ref", out JsonElement reference) && context != null)
            {
                return Resolve(context.Root, reference.GetString(), type);
            }
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("asset", out JsonElement asset))
            {
                return Resources.Load(asset.GetString(), type);
            }
            if (type == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
            if (type == typeof(bool))
            {
                return value.ValueKind == JsonValueKind.Number ? value.GetInt32() != 0 : value.GetBoolean();
            }
            if (type.IsEnum)
            {
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString(), true) : Enum.ToObject(type, value.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double number = value.ValueKind == JsonValueKind.String ? double.Parse(value.GetString(), CultureInfo.InvariantCulture) : value.GetDouble();
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector2))
            {
                float[] v = Numbers(value, "x", "y");
                return new Vector2(v[0], v[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] v = Numbers(value, "x", "y", "z");
                return new Vector3(v[0], v[1], v[2]);
            }
            if (type == typeof(Color))
            {
                float[] c = Numbers(value, "r", "g", "b", "a");
                bool hasAlpha = value.ValueKind == JsonValueKind.Array ? value.GetArrayLength() > 3 : value.TryGetProperty("a", out _);
                return new Color(c[0], c[1], c[2], hasAlpha ? c[3] : 1f);
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(elementType, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(ConvertValue(items[i], elementType, context), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(ConvertValue(item, elementType, context));
                }
                return list;
            }
            // Unity's serializer stores no field typed object, but here such a field gets the JSON
            // string, or the raw JSON text for any other kind of value.
            if (type == typeof(object))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : (object)value.GetRawText();
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            // A class or struct is filled here whether or not it has [Serializable], which Unity's
            // serializer requires of such types.
            object created = Create(type);
            FillObject(created, value, context);
            return created;
        }

        private static float[] Numbers(JsonElement value, params string[] names)
        {
            float[] numbers = new float[names.Length];
            if (value.ValueKind == JsonValueKind.Array)
            {
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    if (i < numbers.Length)
                    {
                        numbers[i++] = (float)item.GetDouble();
                    }
                }
            }
            else
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (value.TryGetProperty(names[i], out JsonElement item))
                    {
                        numbers[i] = (float)item.GetDouble();
                    }
                }
            }
            return numbers;
        }

        private static object Resolve(GameObject root, string path, Type type)
        {
            Transform found = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
            if (found == null)
            {
                Debug.LogWarning("Prefab " + root.name + ": nothing at " + path);
                return null;
            }
            if (type == typeof(GameObject))
            {
                return found.gameObject;
            }
            if (type == typeof(Transform))
            {
                return found;
            }
            return found.gameObject.GetComponent(type);
        }
    }
}
