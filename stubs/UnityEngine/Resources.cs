// Stand-in for the Unity engine: Resources.Load over the files beside the build (src/Resources copied as Resources/),
// with the prefab and asset JSON loader. Each file gives one cached object per kind (a prefab one inactive template,
// which Instantiate clones); a path with no file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        private static readonly string[] Extensions = { ".prefab", ".asset", ".json", ".txt", ".png", ".mat", ".wav" };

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
            string basePath = Path.Combine(EngineLoop.ResourcesRoot, path.Replace('\\', '/'));
            foreach (string extension in Extensions)
            {
                string file = basePath + extension;
                if (!File.Exists(file))
                {
                    continue;
                }
                Type kind = Kind(extension, systemTypeInstance);
                if (kind == null)
                {
                    continue;
                }
                if (!_cache.TryGetValue((file, kind), out Object loaded) || loaded == null)
                {
                    loaded = Create(file, kind);
                    loaded.name = Path.GetFileName(path);
                    _cache[(file, kind)] = loaded;
                }
                if (loaded is GameObject template && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return template.GetComponent(systemTypeInstance);
                }
                return loaded;
            }
            return null;
        }

        // What a file of that extension gives for the requested type, or null when it cannot give one.
        private static Type Kind(string extension, Type type)
        {
            bool any = type == typeof(Object);
            switch (extension)
            {
                case ".prefab":
                    return any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : null;
                case ".asset":
                    if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        return type;
                    }
                    return any || type == typeof(TextAsset) ? typeof(TextAsset) : null;
                case ".json":
                case ".txt":
                    return any || type == typeof(TextAsset) ? typeof(TextAsset) : null;
                case ".png":
                    if (type == typeof(Sprite))
                    {
                        return typeof(Sprite);
                    }
                    return any || type == typeof(Texture2D) || type == typeof(Texture) ? typeof(Texture2D) : null;
                case ".mat":
                    return any || type == typeof(Material) ? typeof(Material) : null;
                default:
                    return any || type == typeof(AudioClip) ? typeof(AudioClip) : null;
            }
        }

        private static Object Create(string file, Type kind)
        {
            if (kind == typeof(GameObject))
            {
                return PrefabLoader.LoadPrefab(File.ReadAllText(file));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(kind))
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(kind);
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    PrefabLoader.FillObject(asset, document.RootElement, null);
                }
                return asset;
            }
            if (kind == typeof(TextAsset))
            {
                return new TextAsset(File.ReadAllText(file));
            }
            return CreateBlank(kind);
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
