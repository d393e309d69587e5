// Stand-in for UnityEngine.Resources and TextAsset (not Unity's code): reads the Resources/ folder
// beside the binaries; .csv/.txt give a TextAsset, .png a blank Sprite, .mixer an AudioMixer whose
// exposed parameters are the file's lines, .prefab a blank UI GameObject. The host may register
// objects it built under a path.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }

        /// <summary>
        /// Only the text is kept; Unity's TextAsset also gives the raw bytes, which matters for
        /// .bytes files, read here as text.
        /// </summary>
        public string text => content;
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object obj) { registered[path] = obj; }

        internal static void ClearCache()
        {
            cache.Clear();
            registered.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object built) && built) return Matching(built, systemTypeInstance);
            if (!cache.TryGetValue(path, out Object asset) || !asset)
            {
                asset = Read(path);
                if (asset == null) return null;
                cache[path] = asset;
            }
            return Matching(asset, systemTypeInstance);
        }

        static Object Matching(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object Read(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".csv":
                    case ".txt":
                    case ".json":
                    case ".bytes":
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    case ".png":
                        // An empty Sprite with no image data, unlike Unity, which loads the
                        // imported picture.
                        return new Sprite { name = name };
                    case ".mixer":
                        return new AudioMixer(File.ReadAllLines(file)) { name = name };
                    case ".prefab":
                        // A bare GameObject with only a RectTransform; Unity gives the saved
                        // prefab with its components and children.
                        GameObject go = new GameObject(name, typeof(RectTransform));
                        Engine.roots.Remove(go);
                        return go;
                }
            }
            return null;
        }
    }
}
