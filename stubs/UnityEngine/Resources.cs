// Stand-in for the Unity engine: Resources.Load over the files beside the build (src/Resources copied as Resources/),
// with the prefab and asset JSON loader. Templates and assets are cached; a path with no file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        private static readonly string[] Extensions = { ".prefab", ".asset", ".json", ".txt", ".bytes", ".png", ".jpg", ".mat", ".wav", ".mp3", ".ogg" };

        internal static int BuildingAsset;

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.Replace('\\', '/');
            if (_cache.TryGetValue((key, systemTypeInstance), out Object cached) && cached != null)
            {
                return cached;
            }
            Object loaded = LoadFile(key, systemTypeInstance);
            if (loaded != null)
            {
                _cache[(key, systemTypeInstance)] = loaded;
            }
            return loaded;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(EngineLoop.ResourcesRoot, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            List<T> found = new List<T>();
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                string relative = Path.GetRelativePath(EngineLoop.ResourcesRoot, file).Replace('\\', '/');
                string withoutExtension = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                if (Load(withoutExtension, typeof(T)) is T t && !found.Contains(t))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        private static Object LoadFile(string path, Type type)
        {
            string basePath = Path.Combine(EngineLoop.ResourcesRoot, path);
            foreach (string extension in Extensions)
            {
                string file = basePath + extension;
                if (!File.Exists(file))
                {
                    continue;
                }
                Object loaded = LoadAs(file, extension, Path.GetFileName(path), type);
                if (loaded != null)
                {
                    return loaded;
                }
            }
            return null;
        }

        private static Object LoadAs(string file, string extension, string name, Type type)
        {
            Object loaded = null;
            switch (extension)
            {
                case ".prefab":
                    if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                    {
                        GameObject template = PrefabLoader.LoadPrefab(File.ReadAllText(file));
                        loaded = type == typeof(Object) || type == typeof(GameObject) ? template : template.GetComponent(type);
                    }
                    break;
                case ".asset":
                    if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        ScriptableObject asset = ScriptableObject.CreateInstance(type);
                        PrefabLoader.FillObject(asset, JsonDocument.Parse(File.ReadAllText(file)).RootElement, null);
                        loaded = asset;
                    }
                    else if (type == typeof(Object) || type == typeof(TextAsset))
                    {
                        loaded = new TextAsset(File.ReadAllText(file));
                    }
                    break;
                case ".json":
                case ".txt":
                case ".bytes":
                    if (type == typeof(Object) || type == typeof(TextAsset))
                    {
                        loaded = new TextAsset(File.ReadAllText(file));
                    }
                    break;
                case ".png":
                case ".jpg":
                    if (type == typeof(Object) || type == typeof(Texture2D) || type == typeof(Texture))
                    {
                        loaded = CreateBlank(typeof(Texture2D));
                    }
                    else if (type == typeof(Sprite))
                    {
                        loaded = CreateBlank(typeof(Sprite));
                    }
                    break;
                case ".mat":
                    if (type == typeof(Object) || type == typeof(Material))
                    {
                        loaded = new Material();
                    }
                    break;
                default:
                    if (type == typeof(Object) || type == typeof(AudioClip))
                    {
                        loaded = new AudioClip();
                    }
                    break;
            }
            if (loaded != null && !(loaded is Component))
            {
                loaded.name = name;
            }
            return loaded;
        }

        // A blank asset of an engine type (the empty art files and the placeholders).
        internal static Object CreateBlank(Type type)
        {
            if (type == typeof(Sprite))
            {
                Texture2D texture = new Texture2D(4, 4);
                return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(4, 4);
            }
            return (Object)Activator.CreateInstance(type, true);
        }

        internal static void ClearCache()
        {
            _cache.Clear();
        }
    }
}
