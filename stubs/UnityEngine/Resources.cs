// Stand-in for the Unity engine: UnityEngine.Resources over src/Assets/Resources (text assets and blank placeholder files).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A shipped file gives its asset (text for text files, a placeholder named after the path for art and sound);
        /// a missing one gives a placeholder of the asked art or sound type, and null for text or an untyped load.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            Type type = systemTypeInstance;
            if (file != null)
            {
                Type shipped = TypeOf(Path.GetExtension(file).ToLowerInvariant());
                if (type == null || type == typeof(Object) || type.IsAssignableFrom(shipped)) type = shipped;
                if (type == typeof(TextAsset)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            else if (type == null || type == typeof(TextAsset) || type == typeof(Object)) return null;
            return Placeholder(type, path);
        }

        static Type TypeOf(string ext)
        {
            switch (ext)
            {
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                case ".png": case ".jpg": case ".psd": case ".tga": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".prefab": return typeof(GameObject);
                default: return typeof(TextAsset);
            }
        }

        internal static Object Placeholder(Type type, string path)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                var go = new GameObject(Path.GetFileName(path));
                PlayerLoop.s_objects.Remove(go);
                go.m_building = true;
                return go;
            }
            if (type.IsSubclassOf(typeof(Component))) return ((GameObject)Placeholder(typeof(GameObject), path)).AddComponent(type);
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
