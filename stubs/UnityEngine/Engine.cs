// Stand-in for the Unity player loop (no Unity here): UnityEngine.Engine steps frames, sends messages and owns the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static string s_ResourcesRoot;
        public static string resourcesRoot
        {
            get => s_ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            set { s_ResourcesRoot = value; Resources.ClearCache(); }
        }
        static string s_DataPath;
        public static string dataPath
        {
            get => s_DataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tdgame");
            set { s_DataPath = value; PlayerPrefs.ClearCache(); }
        }
        public static bool quitRequested { get; private set; }
        public static Vector3 mousePosition { get; set; }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> s_Ops = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static int s_Building;
        static float s_FixedAccum;

        class InvokeEntry { public MonoBehaviour mb; public string method; public float due, repeat; public bool dead; }

        // ---- frame loop ----
        public static void Step(float dt)
        {
            if (dt < 0) dt = 0;
            // Destroys asked for between frames (a host click, a test) are done before this frame, as
            // Unity does them at the end of the frame that asked, before any Start of the next one.
            ProcessDestroy();
            Time.Advance(dt);
            Input.NewFrame();
            PollOps();
            RunStarts();
            float fdt = Time.fixedDeltaTime;
            s_FixedAccum += Time.deltaTime;
            while (fdt > 0 && s_FixedAccum >= fdt - 1e-6f)
            {
                s_FixedAccum -= fdt;
                Time.BeginFixed();
                try
                {
                    RunPass("FixedUpdate");
                    Physics.Simulate(fdt);
                }
                finally { Time.EndFixed(); }
            }
            RunStarts();
            RunPass("Update");
            RunInvokes();
            RunCoroutines(Coroutine.Wait.NextFrame);
            RunPass("LateUpdate");
            RunCoroutines(Coroutine.Wait.EndOfFrame);
            ProcessDestroy();
        }

        public static void Reset()
        {
            for (int round = 0; round < 5 && s_Objects.Count > 0; round++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                        try { DestroyGameObject(go); } catch (Exception e) { Debug.LogException(e); }
                Compact();
            }
            s_Objects.Clear(); s_Components.Clear(); s_Coroutines.Clear(); s_Ops.Clear(); s_Destroy.Clear(); s_Invokes.Clear();
            s_Building = 0; s_FixedAccum = 0; quitRequested = false; mousePosition = Vector3.zero;
            s_ResourcesRoot = null; Time.Reset(); Input.Reset(); PlayerPrefs.ClearCache(); Resources.ClearCache(); SceneManager.ResetState();
            Application.ClearLogCallbacks();
        }

        public static IEnumerable<GameObject> AllObjects() => s_Objects.Where(o => !o.m_Destroyed).ToList();

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationFocus", !paused);
            Broadcast("OnApplicationPause", paused);
        }

        internal static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        public static void Track(AsyncOperation op) { if (!s_Ops.Contains(op)) s_Ops.Add(op); }

        static void Broadcast(string message, object arg)
        {
            foreach (Component c in s_Components.ToArray())
                if (!c.m_Destroyed && c.m_GameObject.m_Live && c is MonoBehaviour)
                    Send(c, message, arg, arg != null);
        }

        static void PollOps()
        {
            foreach (AsyncOperation op in s_Ops.ToArray())
            {
                bool done;
                try { done = op.Poll(); } catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) { s_Ops.Remove(op); op.Finish(); }
            }
        }

        static void RunStarts()
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Started || !c.m_Awoken || !c.m_EnabledState || c.m_Destroyed) continue;
                c.m_Started = true;
                object r = Send(c, "Start", null, false);
                if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) StartCoroutine(mb, e);
            }
        }

        static void RunPass(string message)
        {
            foreach (Component c in s_Components.ToArray())
                if (c.m_Started && c.m_EnabledState && !c.m_Destroyed)
                    Send(c, message, null, false);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Send(Component c, string message, object arg, bool withArg)
        {
            if (c is Transform) return null;
            MethodInfo m = FindMethod(c.GetType(), message, withArg ? 1 : 0);
            return m == null ? null : Call(m, c, withArg ? new[] { arg } : null);
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m1 = FindMethod(c.GetType(), name, 1), m0 = FindMethod(c.GetType(), name, 0);
                MethodInfo m = value != null ? (m1 ?? m0) : (m0 ?? m1);
                if (m == null) continue;
                any = true;
                Call(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return any;
        }

        // ---- objects and components ----
        internal static void InitGameObject(GameObject go)
        {
            var t = (Transform)CreateRaw(go, typeof(Transform));
            go.m_Transform = t;
            go.m_Components.Add(t);
            if (s_Building > 0) return;
            go.m_Live = true;
            go.m_Scene = SceneManager.s_Active;
            s_Objects.Add(go);
            t.m_Awoken = t.m_EnabledState = true;
            s_Components.Add(t);
        }

        static Component CreateRaw(GameObject go, Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) throw new MissingMethodException(type.FullName + " has no parameterless constructor");
            try { ctor.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return c;
        }

        internal static Component CreateComponentRaw(GameObject go, Type type)
        {
            var c = CreateRaw(go, type);
            go.m_Components.Add(c);
            return c;
        }

        static bool NeedsRect(Type type)
        {
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type)) return true;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type == typeof(RectTransform)) return true;
            return false;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsNull(go)) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(RectTransform)) { EnsureRect(go); return go.m_Transform; }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
                foreach (Component e in go.m_Components)
                    if (!e.m_Destroyed && FirstDisallowing(e.GetType()) == FirstDisallowing(type))
                    {
                        Debug.LogWarning("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                        return null;
                    }
            if (NeedsRect(type)) EnsureRect(go);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type != typeof(RectTransform) && r.m_Type != typeof(Transform) && !r.m_Type.IsAbstract && go.GetComponent(r.m_Type) == null)
                    AddComponent(go, r.m_Type);
            Component c = CreateComponentRaw(go, type);
            if (go.m_Live)
            {
                s_Components.Add(c);
                if (go.activeInHierarchy) { AwakeComp(c); EnableComp(c); }
            }
            return c;
        }

        static Type FirstDisallowing(Type t)
        {
            Type r = t;
            for (; t != null; t = t.BaseType) if (t.IsDefined(typeof(DisallowMultipleComponent), false)) r = t;
            return r;
        }

        internal static void EnsureRect(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform) return;
            var rt = (RectTransform)CreateRaw(go, typeof(RectTransform));
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.LocalPos = old.m_LocalPosition;
            go.m_Transform = rt;
            go.m_Components[0] = rt;
            rt.m_Awoken = old.m_Awoken; rt.m_EnabledState = old.m_EnabledState; rt.m_Started = true;
            old.m_Destroyed = true;
            int i = s_Components.IndexOf(old);
            if (i >= 0) s_Components[i] = rt;
        }

        static void AwakeComp(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            Send(c, "Awake", null, false);
        }

        static void EnableComp(Component c)
        {
            if (c.m_EnabledState || c.m_Destroyed || (c is Behaviour b && !b.m_Enabled)) return;
            c.m_EnabledState = true;
            Send(c, "OnEnable", null, false);
        }

        static void DisableComp(Component c)
        {
            if (!c.m_EnabledState) return;
            c.m_EnabledState = false;
            Send(c, "OnDisable", null, false);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || go == null || !go.m_Live || !go.activeInHierarchy) return;
            if (value) { AwakeComp(b); EnableComp(b); } else DisableComp(b);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.m_Live && go.activeInHierarchy;
            go.m_ActiveSelf = value;
            if (!go.m_Live || go.m_Destroyed) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go, true);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy || go.m_Destroyed) return;
                AwakeComp(c);
                if (!go.activeInHierarchy) return;
                EnableComp(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.m_GameObject);
        }

        static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                DisableComp(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Deactivate(child.m_GameObject, false);
        }

        internal static void AttachRaw(Transform t, Transform parent)
        {
            t.m_Parent?.m_Children.Remove(t);
            t.m_Parent = parent;
            parent?.m_Children.Add(t);
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (Object.IsNull(p)) p = null;
            if (p == t.m_Parent) return;
            if (p != null && p.IsChildOf(t)) { Debug.LogError("Can't set " + t.name + " as a child of its own descendant " + p.name); return; }
            GameObject go = t.m_GameObject;
            Vector3 wp = t.position, ws = t.lossyScale;
            Quaternion wr = t.rotation;
            bool was = go.m_Live && go.activeInHierarchy;
            Transform oldRoot = t.root;
            AttachRaw(t, p);
            if (p == null) { go.m_DontDestroy = oldRoot.m_GameObject.m_DontDestroy; go.m_Scene = oldRoot.m_GameObject.m_Scene; }
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                t.localScale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
            }
            if (!go.m_Live || go.m_Destroyed) return;
            bool now = go.activeInHierarchy;
            if (was != now) { if (now) Activate(go); else Deactivate(go, true); }
        }

        // Makes objects built while s_Building > 0 (clones, scenes) live, then wakes the active ones.
        internal static void GoLive(IList<GameObject> roots)
        {
            foreach (GameObject r in roots) Register(r);
            foreach (GameObject r in roots)
                if (!r.m_Destroyed && r.activeInHierarchy) Activate(r);
        }

        static void Register(GameObject go)
        {
            go.m_Live = true;
            go.m_Scene = SceneManager.s_Active;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components)
            {
                s_Components.Add(c);
                if (c is Transform) c.m_Awoken = c.m_EnabledState = true;
            }
            foreach (Transform child in go.m_Transform.m_Children) Register(child.m_GameObject);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t <= 0) foreach (var e in s_Destroy) if (ReferenceEquals(e.Key, obj) && e.Value <= Time.time) return;
            s_Destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0, t)));
        }

        static void ProcessDestroy()
        {
            for (int i = 0; i < s_Destroy.Count; i++)
            {
                var e = s_Destroy[i];
                if (e.Value > Time.time + 1e-6f) continue;
                s_Destroy.RemoveAt(i--);
                DestroyNow(e.Key);
            }
            Compact();
        }

        static void Compact()
        {
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(i => i.dead);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Live)
            {
                if (go.activeInHierarchy) Deactivate(go, true);
                SendDestroy(go);
            }
            if (go.m_Destroyed) return;
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            MarkDead(go);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
                if (c.m_Awoken && !c.m_Destroyed) Send(c, "OnDestroy", null, false);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SendDestroy(child.m_GameObject);
        }

        static void MarkDead(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkDead(child.m_GameObject);
        }

        static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (go != null && go.m_Live)
            {
                DisableComp(c);
                if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
                if (c.m_Awoken && !c.m_Destroyed) Send(c, "OnDestroy", null, false);
            }
            c.m_Destroyed = true;
            go?.m_Components.Remove(c);
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (Component c in s_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) yield return c;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.m_Destroyed || !mb.m_GameObject.m_Live || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines)
                if (!co.m_Done && co.m_Owner == (object)mb && which(co)) co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                object y = top.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_WaitFor = y;
                switch (y)
                {
                    case WaitForSeconds w: co.m_Wait = Coroutine.Wait.Seconds; co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: co.m_Wait = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine c: if (c.m_Done) continue; co.m_Wait = Coroutine.Wait.Done; return;
                    case AsyncOperation op: if (op.isDone) continue; co.m_Wait = Coroutine.Wait.Done; return;
                    case CustomYieldInstruction cy:
                        bool wait;
                        try { wait = cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                        if (!wait) continue;
                        co.m_Wait = Coroutine.Wait.Custom; return;
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                    default: co.m_Wait = Coroutine.Wait.NextFrame; return;
                }
            }
        }

        static bool Ready(Coroutine co, Coroutine.Wait phase)
        {
            switch (co.m_Wait)
            {
                case Coroutine.Wait.NextFrame: return phase == Coroutine.Wait.NextFrame && Time.frameCount > co.m_YieldFrame;
                case Coroutine.Wait.Seconds: return phase == Coroutine.Wait.NextFrame && Time.frameCount > co.m_YieldFrame && Time.time >= co.m_ResumeTime - 1e-5f;
                case Coroutine.Wait.EndOfFrame: return phase == Coroutine.Wait.EndOfFrame;
                case Coroutine.Wait.Done:
                    return co.m_WaitFor is Coroutine c ? c.m_Done : ((AsyncOperation)co.m_WaitFor).isDone;
                case Coroutine.Wait.Custom:
                    if (phase != Coroutine.Wait.NextFrame) return false;
                    try { return !((CustomYieldInstruction)co.m_WaitFor).keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); co.m_Done = true; return false; }
            }
            return false;
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            s_Invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.mb == (object)mb && (method == null || e.method == method)) e.dead = true;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.mb.m_Destroyed) { e.dead = true; continue; }
                if (Time.time < e.due - 1e-5f || !e.mb.m_GameObject.activeInHierarchy) continue;
                if (e.repeat > 0) e.due += e.repeat; else e.dead = true;
                MethodInfo m = FindMethod(e.mb.GetType(), e.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                Call(m, e.mb, null);
            }
        }
    }
}
