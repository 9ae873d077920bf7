// Stands in for the engine's Resources (assets bundled with the app). Here they are files under
// <app folder>/Resources (src/Resources copied to the output), found by path without extension:
// .txt/.json/.xml give a TextAsset; a ScriptableObject type is filled from its .json with JsonUtility;
// an image file gives a blank Sprite named after it; a .prefab placeholder (one component type name a
// line) gives an inactive GameObject carrying those components, kept as the prefab for later loads.
// Missing assets give null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".gif", ".bmp" };
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                Object asset = LoadFile(file, systemTypeInstance);
                if (asset != null) return asset;
            }
            return null;
        }

        // Every asset of type T in the folder and its subfolders, in file-name order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path.Replace('\\', '/'));
            if (!Directory.Exists(dir)) return new T[0];
            List<T> found = new List<T>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (LoadFile(file, typeof(T)) is T asset) found.Add(asset);
            }
            return found.ToArray();
        }

        static Object LoadFile(string file, Type wanted)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (ext == ".meta") return null;
            if (typeof(ScriptableObject).IsAssignableFrom(wanted) && !wanted.IsAbstract && ext == ".json")
            {
                ScriptableObject so = ScriptableObject.CreateInstance(wanted);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                asset = so;
            }
            else if (textExtensions.Contains(ext))
                asset = new TextAsset(File.ReadAllText(file));
            else if (imageExtensions.Contains(ext))
                asset = new Sprite();
            else if (ext == ".prefab")
                return wanted.IsAssignableFrom(typeof(GameObject)) ? LoadPrefab(file) : null;
            if (asset == null || !wanted.IsInstanceOfType(asset)) return null;
            asset.name = name;
            return asset;
        }

        // The prefab is an asset out of the scene (Host.MakePrefab): its clones come out active, as the engine's do.
        static GameObject LoadPrefab(string file)
        {
            if (prefabs.TryGetValue(file, out GameObject cached) && cached != null) return cached;
            GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file));
            prefab.SetActive(false);
            Host.MakePrefab(prefab);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Type type = FindType(line);
                if (type == null) Debug.LogWarning("Resources: no component type " + line + " for " + file);
                else prefab.AddComponent(type);
            }
            prefab.SetActive(true);
            prefabs[file] = prefab;
            return prefab;
        }

        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null && typeof(Component).IsAssignableFrom(type)) return type;
            }
            return null;
        }
    }
}
