// Stand-in for UnityEngine.Resources/TextAsset (no Unity here): loads files under Engine.resourcesRoot by path without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text, m_Path;
        byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }
        internal static TextAsset FromFile(string path, string name) => new TextAsset { m_Text = null, m_Path = path, m_Name = name };

        public byte[] bytes => m_Bytes ??= m_Path != null ? File.ReadAllBytes(m_Path) : Encoding.UTF8.GetBytes(m_Text ?? "");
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
        static readonly string[] TextExts = { ".bytes", ".txt", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] AudioExts = { ".wav", ".mp3", ".ogg" };
        static readonly string[] ImageExts = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".exr" };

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

        static string Pick(List<string> files, string[] exts) =>
            files.FirstOrDefault(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant()));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            List<string> files = Files(path);
            if (files.Count == 0) return null;
            string prefab = Pick(files, new[] { ".prefab" });
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && prefab != null))
            {
                if (prefab == null) return null;
                GameObject go = (GameObject)Cached(prefab, () => Prefab.Load(prefab, Path.GetFileNameWithoutExtension(prefab)));
                return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            if (type == typeof(Object))
            {
                string f = Pick(files, TextExts);
                if (f != null) return Load(path, typeof(TextAsset));
                if (Pick(files, AudioExts) != null) type = AssetType("AudioClip");
                else if (Pick(files, ImageExts) != null) type = AssetType("Texture2D");
                else if (Pick(files, new[] { ".mat" }) != null) type = AssetType("Material");
                else return Load(path, typeof(TextAsset));
                if (type == null) return null;
            }
            if (type == typeof(TextAsset))
            {
                string f = Pick(files, TextExts);
                return f == null ? null : Cached(f + "|TextAsset", () => TextAsset.FromFile(f, Path.GetFileNameWithoutExtension(f)));
            }
            if (type.Name == "AudioClip")
            {
                string f = Pick(files, AudioExts);
                if (f == null) return null;
                MethodInfo m = type.GetMethod("FromFile", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                return Cached(f + "|AudioClip", () => m != null ? (Object)m.Invoke(null, new object[] { f }) : CreateBlank(type, Path.GetFileNameWithoutExtension(f)));
            }
            if (!typeof(Object).IsAssignableFrom(type)) return null;
            string any = files.FirstOrDefault(f => !f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)) ?? files[0];
            return Cached(any + "|" + type.FullName, () => CreateBlank(type, Path.GetFileNameWithoutExtension(any)));
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (s_Cache.TryGetValue(key, out Object o) && !Object.IsNull(o)) return o;
            o = make();
            if (o != null) s_Cache[key] = o;
            return o;
        }

        static Type AssetType(string name) => typeof(Object).Assembly.GetType("UnityEngine." + name);

        // A blank placeholder asset of the asked type (or of a concrete subclass when it is abstract).
        internal static Object CreateBlank(Type type, string name)
        {
            if (type.IsAbstract)
                type = type.Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t));
            if (type == null || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            Object o = null;
            foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length))
            {
                object[] args = c.GetParameters().Select(p => p.ParameterType == typeof(int) ? 2 : p.ParameterType == typeof(string) ? name
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : (object)null).ToArray();
                try { o = (Object)c.Invoke(args); break; } catch (Exception) { }
            }
            if (o != null) o.name = name;
            return o;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Finish();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)GetBuiltinResource(typeof(T), path);
        public static Object GetBuiltinResource(Type type, string path) =>
            Cached("builtin:" + path + "|" + type.FullName, () => CreateBlank(type, Path.GetFileNameWithoutExtension(path)));
    }
}
