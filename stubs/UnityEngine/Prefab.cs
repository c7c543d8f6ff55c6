// Stand-in for Unity's prefab assets and Instantiate (no Unity here): the text prefab format and the hierarchy cloner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Format, one line per object:  PATH [@ x y z]: Component, Component   (PATH "." = root, or "a/b"; # = comment)
    // A component may carry the values its inspector would: Component(field=value; field=x y z; ref=path/to/object);
    // GameObject(active=false) makes the object start inactive.
    internal static class Prefab
    {
        internal static GameObject Load(string file, string name)
        {
            Engine.s_Building++;
            try
            {
                var root = new GameObject(name);
                var listed = new List<Component>();
                foreach (var (path, pos, comps) in Parse(file))
                {
                    GameObject go = path == "." ? root : Child(root.transform, path.Split('/'), 0);
                    AddListed(go, pos, comps, listed, file);
                }
                Bind(listed, new List<GameObject> { root });
                return root;
            }
            finally { Engine.s_Building--; }
        }

        // A scene: each top-level name of the file is a root object. Returns the live roots.
        internal static List<GameObject> LoadScene(string file)
        {
            var templates = new List<GameObject>();
            Engine.s_Building++;
            try
            {
                var listed = new List<Component>();
                foreach (var (path, pos, comps) in Parse(file))
                {
                    string[] parts = path.Split('/');
                    GameObject root = templates.FirstOrDefault(r => r.name == parts[0]);
                    if (root == null) templates.Add(root = new GameObject(parts[0]));
                    AddListed(parts.Length == 1 ? root : Child(root.transform, parts, 1), pos, comps, listed, file);
                }
                Bind(listed, templates);
            }
            finally { Engine.s_Building--; }
            List<GameObject> live = Cloner.CloneRoots(templates);
            foreach (GameObject t in templates) t.m_Destroyed = true;
            return live;
        }

        static IEnumerable<(string, Vector3?, string[])> Parse(string file)
        {
            int n = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                n++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string left = colon >= 0 ? line.Substring(0, colon) : line;
                string right = colon >= 0 ? line.Substring(colon + 1) : "";
                Vector3? pos = null;
                int at = left.IndexOf('@');
                if (at >= 0)
                {
                    float[] v = left.Substring(at + 1).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    if (v.Length != 3) throw new FormatException(file + ":" + n + ": expected '@ x y z'");
                    pos = new Vector3(v[0], v[1], v[2]);
                    left = left.Substring(0, at);
                }
                string path = left.Trim().Trim('/');
                if (path.Length == 0) path = ".";
                string[] comps = SplitTop(right).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                yield return (path, pos, comps);
            }
        }

        static IEnumerable<string> SplitTop(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (s[i] == ',' && depth == 0) { yield return s.Substring(start, i - start); start = i + 1; }
            }
            yield return s.Substring(start);
        }

        static void SetValues(Component c, string values, string file)
        {
            foreach (string pair in values.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0) continue;
                string name = pair.Substring(0, eq).Trim(), text = pair.Substring(eq + 1).Trim();
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                FieldInfo f = c.GetType().GetField(name, all);
                PropertyInfo p = f == null ? c.GetType().GetProperty(name, all) : null;
                Type t = f?.FieldType ?? p?.PropertyType;
                if (t == null) { Debug.LogError(file + ": " + c.GetType().Name + " has no '" + name + "'"); continue; }
                if (f != null && Bindable(t)) { s_Refs.Add((c, f, text)); continue; }
                float[] v = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : 0f).ToArray();
                object value = t == typeof(Vector3) ? new Vector3(v[0], v[1], v[2])
                    : t == typeof(Vector2) ? new Vector2(v[0], v[1])
                    : t.IsEnum ? Enum.Parse(t, text, true)
                    : Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
                if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
            }
        }

        static GameObject Child(Transform t, string[] parts, int start)
        {
            for (int i = start; i < parts.Length; i++)
            {
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.name == parts[i]) { next = c; break; }
                if (next == null)
                {
                    next = new GameObject(parts[i]).transform;
                    Engine.AttachRaw(next, t);
                }
                t = next;
            }
            return t.m_GameObject;
        }

        static void AddListed(GameObject go, Vector3? pos, string[] comps, List<Component> listed, string file)
        {
            foreach (string token in comps)
            {
                int open = token.IndexOf('(');
                string name = open < 0 ? token : token.Substring(0, open).Trim();
                if (name == "GameObject") { go.m_ActiveSelf = !token.Replace(" ", "").Contains("active=false"); continue; }
                Type type = FindType(name);
                if (type == null) { Debug.LogError(file + ": unknown component '" + name + "'"); continue; }
                Component c = go.AddComponent(type) ?? go.GetComponent(type);
                if (c != null) listed.Add(c);
                if (c != null && open >= 0) SetValues(c, token.Substring(open + 1).TrimEnd(')'), file);
            }
            if (pos.HasValue) go.transform.localPosition = pos.Value;
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static bool s_Loaded;

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type t)) return t;
            t = Search(name);
            if (t == null && !s_Loaded) { s_Loaded = true; LoadReferenced(); t = Search(name); }
            if (t != null) s_Types[name] = t;
            return t;
        }

        static Type Search(string name)
        {
            var found = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types)
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) found.Add(t);
            }
            return found.FirstOrDefault(t => t.FullName == name) ?? found.FirstOrDefault(t => t.Namespace == null)
                ?? found.FirstOrDefault(t => t.Namespace.StartsWith("UnityEngine")) ?? found.FirstOrDefault();
        }

        static void LoadReferenced()
        {
            var names = new List<AssemblyName> { new AssemblyName("Game") };
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null) names.AddRange(entry.GetReferencedAssemblies());
            foreach (AssemblyName n in names)
                try { Assembly.Load(n); } catch (Exception) { }
        }

        // Binds null GameObject/Component fields (public or [SerializeField], not [HideInInspector]) of the listed
        // components to the child named after the field; arrays and lists bind to that child's children.
        static readonly List<(Component, FieldInfo, string)> s_Refs = new List<(Component, FieldInfo, string)>();

        /// <summary>
        /// Unity leaves an unassigned serialized reference null. This stub instead fills each null
        /// GameObject or Component field of the listed components from an object named after the
        /// field, with or without an m_ prefix. The name is matched exactly first and then ignoring
        /// case, searched breadth-first under the component's own object and then among the roots.
        /// For script types it creates a blank child of that name when none is found, and it adds
        /// the field's component type to the target when that type is missing.
        /// </summary>
        static void Bind(List<Component> listed, List<GameObject> roots)
        {
            foreach (var (c, f, path) in s_Refs)
            {
                string[] parts = path.Split('/');
                GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
                Transform at = root != null ? root.transform : roots[0].transform;
                for (int i = root != null ? 1 : 0; i < parts.Length && at != null; i++)
                    at = at.m_Children.FirstOrDefault(ch => ch.name == parts[i]);
                if (at == null) Debug.LogError("prefab: no object '" + path + "' for " + f.Name);
                else f.SetValue(c, f.FieldType == typeof(GameObject) ? at.m_GameObject : GetOrAdd(at.m_GameObject, f.FieldType));
            }
            s_Refs.Clear();
            foreach (Component c in listed)
                for (Type t = c.GetType(); !Cloner.IsCoreBase(t); t = t.BaseType)
                {
                    bool engineType = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly
                            || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
                        Type ft = f.FieldType, elem = Cloner.ElementType(ft);
                        if (Bindable(ft))
                        {
                            if (!ReferenceEquals(f.GetValue(c), null)) continue;
                            if (ft != typeof(GameObject) && !CanAdd(ft) && FindNamed(c.gameObject, f.Name, roots) == null) continue;
                            GameObject target = FindNamed(c.gameObject, f.Name, roots) ?? (engineType ? null : Blank(c.gameObject, f.Name));
                            object v = target == null ? null : ft == typeof(GameObject) ? target : GetOrAdd(target, ft);
                            if (v != null) f.SetValue(c, v);
                        }
                        else if (elem != null && Bindable(elem))
                        {
                            // A list or array field that is null or empty is filled, in child
                            // order, with the matching components of the named child's children;
                            // Unity would keep such a field as it was authored.
                            if (f.GetValue(c) is ICollection cur && cur.Count > 0) continue;
                            GameObject holder = FindNamed(c.gameObject, f.Name, roots) ?? (engineType ? null : Blank(c.gameObject, f.Name));
                            if (holder == null) continue;
                            var items = new List<object>();
                            foreach (Transform ch in holder.transform.m_Children)
                            {
                                object v = elem == typeof(GameObject) ? ch.m_GameObject : GetOrAdd(ch.m_GameObject, elem);
                                if (v != null) items.Add(v);
                            }
                            if (ft.IsArray)
                            {
                                Array arr = Array.CreateInstance(elem, items.Count);
                                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                                f.SetValue(c, arr);
                            }
                            else
                            {
                                IList list = f.GetValue(c) as IList ?? (IList)Activator.CreateInstance(ft);
                                foreach (object v in items) list.Add(v);
                                f.SetValue(c, list);
                            }
                        }
                    }
                }
        }

        static bool Bindable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        static bool CanAdd(Type t) => typeof(Transform).IsAssignableFrom(t) || (!t.IsAbstract && !t.IsInterface);

        static GameObject Blank(GameObject parent, string name)
        {
            var go = new GameObject(name);
            Engine.AttachRaw(go.transform, parent.transform);
            return go;
        }

        static object GetOrAdd(GameObject go, Type type)
        {
            if (type == typeof(RectTransform)) { Engine.EnsureRect(go); return go.transform; }
            if (type == typeof(Transform)) return go.transform;
            Component c = go.GetComponent(type);
            if (c == null && CanAdd(type)) c = go.AddComponent(type);
            return c;
        }

        static GameObject FindNamed(GameObject start, string field, List<GameObject> roots)
        {
            var names = new List<string> { field };
            if (field.StartsWith("m_") && field.Length > 2) names.Add(field.Substring(2));
            foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                GameObject found = Bfs(start.transform.m_Children, names, cmp);
                if (found != null) return found;
                foreach (GameObject r in roots)
                {
                    if (names.Any(n => string.Equals(r.name, n, cmp))) return r;
                    found = Bfs(r.transform.m_Children, names, cmp);
                    if (found != null) return found;
                }
            }
            return null;
        }

        static GameObject Bfs(IEnumerable<Transform> first, List<string> names, StringComparison cmp)
        {
            var queue = new Queue<Transform>(first);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (names.Any(n => string.Equals(t.name, n, cmp))) return t.m_GameObject;
                foreach (Transform c in t.m_Children) queue.Enqueue(c);
            }
            return null;
        }
    }

    internal static class Cloner
    {
        internal static bool IsCoreBase(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(EventSystems.UIBehaviour);

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (Object.IsNull(parent)) parent = null;
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Unity's Instantiate copies a non-GameObject object through serialization, so the
                // copy gets its own serialized lists and nested classes. This MemberwiseClone is
                // shallow, so every reference-type field of the copy points at the same object as
                // the original's.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Engine.s_Building++;
            try
            {
                clone = Build(new List<GameObject> { src }, map)[0];
                clone.m_Name = src.name + "(Clone)";
                Transform ct = clone.transform, st = src.transform;
                if (parent != null) Engine.AttachRaw(ct, parent);
                else { ct.position = st.position; ct.rotation = st.rotation; }
            }
            finally { Engine.s_Building--; }
            Engine.GoLive(new List<GameObject> { clone });
            return original is GameObject ? clone : map[original];
        }

        internal static List<GameObject> CloneRoots(List<GameObject> roots)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> clones;
            Engine.s_Building++;
            try { clones = Build(roots, map); }
            finally { Engine.s_Building--; }
            Engine.GoLive(clones);
            return clones;
        }

        static List<GameObject> Build(List<GameObject> roots, Dictionary<Object, Object> map)
        {
            var clones = roots.Select(r => CloneTree(r, map)).ToList();
            foreach (var kv in map.ToList())
                if (kv.Key is Component c && !(c is Transform))
                    CopyFields(c, kv.Value, map, 0);
            return clones;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { m_ActiveSelf = src.m_ActiveSelf };
            Transform st = src.m_Transform;
            if (st is RectTransform srt)
            {
                Engine.EnsureRect(go);
                var rt = (RectTransform)go.m_Transform;
                rt.m_AnchorMin = srt.m_AnchorMin; rt.m_AnchorMax = srt.m_AnchorMax; rt.m_Pivot = srt.m_Pivot;
                rt.m_SizeDelta = srt.m_SizeDelta; rt.m_AnchoredPosition = srt.m_AnchoredPosition;
            }
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = Engine.CreateComponentRaw(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
                Engine.AttachRaw(CloneTree(child.m_GameObject, map).m_Transform, t);
            return go;
        }

        // Copies what Unity serializes: public or [SerializeField] fields of scripts (every field of engine
        // stand-ins), never delegates; references into the cloned hierarchy are remapped to the clones.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); !IsCoreBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (TryClone(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
                }
            }
        }

        static bool TryClone(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            Type t = v.GetType();
            if (v is Delegate) return false;
            // Any struct value is copied whole here, including one whose type is not
            // [Serializable]; Unity does not copy a field of a custom struct type that lacks
            // [Serializable].
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
            if (depth > 7) return false;
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!TryClone(arr.GetValue(i), map, depth + 1, out object e)) return false;
                    na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (ElementType(t) != null)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    if (!TryClone(item, map, depth + 1, out object e)) return false;
                    nl.Add(e);
                }
                result = nl;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return false;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }
    }
}
