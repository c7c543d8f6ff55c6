// Stand-in for UnityEngine.Resources/TextAsset (no Unity here): loads files under Engine.resourcesRoot by path without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text, m_Path;
        byte[] m_Bytes;

        internal static TextAsset FromFile(string path, string name) => new TextAsset { m_Path = path, m_Name = name };

        public byte[] bytes => m_Bytes ??= File.ReadAllBytes(m_Path);
        public string text
        {
            get
            {
                if (m_Text != null) return m_Text;
                using var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);
                return m_Text = r.ReadToEnd();
            }
        }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static Dictionary<string, List<string>> s_Index;
        static string s_IndexRoot;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { s_Cache.Clear(); s_Index = null; }

        static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        internal static List<string> Files(string path)
        {
            string root = Engine.resourcesRoot;
            if (s_Index == null || s_IndexRoot != root)
            {
                s_Index = new Dictionary<string, List<string>>();
                s_IndexRoot = root;
                if (Directory.Exists(root))
                    foreach (string f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                    {
                        if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        string rel = Path.GetRelativePath(root, f);
                        string k = Key(Path.Combine(Path.GetDirectoryName(rel) ?? "", Path.GetFileNameWithoutExtension(rel)));
                        if (!s_Index.TryGetValue(k, out var list)) s_Index[k] = list = new List<string>();
                        list.Add(f);
                    }
            }
            return s_Index.TryGetValue(Key(path), out var files) ? files : new List<string>();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        // The first file under path whose kind is of the asked type: .prefab a GameObject, .bytes/.txt/.json a
        // TextAsset, .wav an AudioClip, .png a blank Texture.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            foreach (string f in Files(path))
            {
                string name = Path.GetFileNameWithoutExtension(f);
                switch (Path.GetExtension(f).ToLowerInvariant())
                {
                    case ".prefab": if (type.IsAssignableFrom(typeof(GameObject))) return Cached(f, () => Prefab.Load(f, name)); break;
                    case ".bytes": case ".txt": case ".json": if (type.IsAssignableFrom(typeof(TextAsset))) return Cached(f, () => TextAsset.FromFile(f, name)); break;
                    case ".wav": if (type.IsAssignableFrom(typeof(AudioClip))) return Cached(f, () => AudioClip.FromFile(f)); break;
                    // A .png gives a blank Texture, not Unity's Texture2D, so Load<Texture2D>
                    // finds nothing here.
                    case ".png": if (type.IsAssignableFrom(typeof(Texture))) return Cached(f, () => new Texture { name = name }); break;
                }
            }
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (s_Cache.TryGetValue(key, out Object o) && !Object.IsNull(o)) return o;
            o = make();
            if (o != null) s_Cache[key] = o;
            return o;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // Loads at once and returns the request already finished; Unity's request completes on
            // a later frame.
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Finish();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded; the operation comes back already finished.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        /// <summary>
        /// The type is ignored: every path gives a Font named after it, so asking this for any
        /// other type fails the cast, where Unity returns the asked type.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object => (T)GetBuiltinResource(typeof(T), path);
        // The only built-in asset asked for is the Arial font.
        public static Object GetBuiltinResource(Type type, string path) =>
            Cached("builtin:" + path, () => new Font { name = Path.GetFileNameWithoutExtension(path) });
    }
}
