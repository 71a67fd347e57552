// Stand-in for the Unity engine (UnityEngine): the player loop (Engine.Step), life cycle, messages, Instantiate, Destroy, Time, Input, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the Unity player does: steps frames and keeps the scene.</summary>
    public static class Engine
    {
        /// <summary>The scene's root objects in creation order (prefab templates are not in the scene).</summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool levelLoading;

        /// <summary>
        /// One frame: Time advances, pending Start()s run, then FixedUpdate, (colliders meeting), Update, (navigation),
        /// LateUpdate on every active and enabled MonoBehaviour; a scene load clears the roots not
        /// kept; then the objects Destroy()ed are removed.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Unity runs FixedUpdate and its physics step zero or more times per frame, as many
            // times as fixedDeltaTime fits into the elapsed time, and inside FixedUpdate it
            // reports fixedDeltaTime as Time.deltaTime. This stub runs both exactly once per Step,
            // and Time.deltaTime there is the frame's delta.
            RunAll("FixedUpdate");
            Physics.Step();
            RunAll("Update");
            NavMeshAgent.MoveAll(Time.deltaTime);
            RunAll("LateUpdate");
            RunRendered();
            if (levelLoading)
            {
                levelLoading = false;
                foreach (GameObject root in Roots.ToArray())
                {
                    if (!root.keepOnLoad)
                        Object.Destroy(root);
                }
            }
            FlushDestroyed();
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        /// <summary>While a camera looks, each behaviour on an object with a renderer hears OnWillRenderObject.</summary>
        static void RunRendered()
        {
            // Unity calls OnWillRenderObject once for each camera that sees the renderer. This
            // stub ignores visibility and calls it at most once per behaviour per frame, and only
            // when Camera.main is not null. It reads Camera.main lazily, on the first behaviour
            // that qualifies.
            bool? looking = null;
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started || !Live(b) || FindMethod(b.GetType(), "OnWillRenderObject", 0) == null || b.GetComponent<Renderer>() == null)
                    continue;
                if (looking == null)
                    looking = Camera.main != null;
                if (looking.Value)
                    Call(b, "OnWillRenderObject");
            }
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.mEnabled && b.mGameObject.activeInHier; }

        static void RunAll(string method)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && Live(b))
                    Call(b, method);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, args), out found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, args)] = found;
            return found;
        }

        /// <summary>Calls a message method if the behaviour has one; an exception is logged, as Unity does.</summary>
        internal static bool Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null)
                return false;
            Invoke(m, b, null);
            return true;
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call " + m.Name + ": " + e.Message);
            }
        }

        /// <summary>SendMessage; a physics message (requireReceiver false) may have no receiver.</summary>
        internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver = true)
        {
            bool received = false;
            foreach (Component c in go.activeInHier ? go.components.ToArray() : new Component[0])
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b == null || b.destroyed)
                    continue;
                MethodInfo m = hasValue ? FindMethod(b.GetType(), name, 1) : null;
                if (m != null)
                {
                    received = true;
                    Invoke(m, b, new object[] { value });
                    continue;
                }
                m = FindMethod(b.GetType(), name, 0);
                if (m != null)
                {
                    received = true;
                    Invoke(m, b, null);
                }
            }
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.mName + ")");
        }

        internal static void EnableBehaviour(MonoBehaviour b)
        {
            if (!b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void DisableBehaviour(MonoBehaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        /// <summary>After AddComponent: Awake then OnEnable when the object is active in the scene.</summary>
        internal static void OnAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null && c.mGameObject.activeInHier)
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.mEnabled && b.mGameObject.activeInHier && !b.destroyed)
                EnableBehaviour(b);
        }

        /// <summary>Recomputes activeInHierarchy for an object and its children, calling Awake / OnEnable / OnDisable.</summary>
        internal static void RefreshActive(GameObject go)
        {
            Transform p = go.mTransform.mParent;
            bool want = go.inScene && go.mActiveSelf && !go.dying && !go.destroyed
                && ((object)p == null || p.mGameObject.activeInHier);
            if (want != go.activeInHier)
            {
                go.activeInHier = want;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b == null || b.destroyed)
                        continue;
                    if (go.activeInHier != want)
                        break;
                    if (want)
                        Wake(b);
                    else
                        DisableBehaviour(b);
                }
            }
            foreach (Transform child in go.mTransform.children.ToArray())
                RefreshActive(child.mGameObject);
        }

        internal static void SetInScene(GameObject go, bool inScene) { ForTree(go, g => g.inScene = inScene); }

        static void ForTree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.mTransform.children.ToArray())
                ForTree(child.mGameObject, action);
        }

        internal static void DestroyLater(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
                DestroyObject(go);
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null)
                {
                    DisableBehaviour(b);
                    if (b.awoken)
                        Call(b, "OnDestroy");
                }
                c.mGameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            ForTree(go, g => g.dying = true);
            RefreshActive(go);
            ForTree(go, g =>
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && b.awoken && !b.destroyed)
                        Call(b, "OnDestroy");
                }
            });
            Transform p = go.mTransform.mParent;
            if ((object)p != null)
                p.children.Remove(go.mTransform);
            else
                Roots.Remove(go);
            ForTree(go, g =>
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            });
        }

        /// <summary>
        /// Instantiate: a deep copy of the object's tree whose references into the tree (also inside
        /// lists, arrays and EventDelegates) point at the copies; a new active root in the scene.
        /// </summary>
        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
                source = ((Component)original).mGameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if ((object)source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, map);
                asset.mName = original.mName + "(Clone)";
                return asset;
            }
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.mName = source.mName + "(Clone)";
            copy.mTransform.localPosition = placed ? position : source.mTransform.position;
            copy.mTransform.localRotation = placed ? rotation : source.mTransform.rotation;
            SetInScene(copy, true);
            Roots.Add(copy);
            RefreshActive(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.mName, false);
            dst.mActiveSelf = src.mActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            Transform st = src.mTransform;
            Transform dt = dst.mTransform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            map[src] = dst;
            map[st] = dt;
            if ((object)parent != null)
            {
                dt.mParent = parent;
                parent.children.Add(dt);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = dst.Attach(c.GetType());
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                    ((Behaviour)cc).mEnabled = b.mEnabled;
                map[c] = cc;
            }
            foreach (Transform child in st.children)
                CopyTree(child.mGameObject, dt, map);
            return dst;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Copies what Unity serializes: public fields of the game's classes; every field of the
        /// stand-ins' own classes (their private fields hold what a view sets through properties).
        /// </summary>
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool all = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Unity also serializes non-public fields marked [SerializeField] on the
                    // game's classes. Here every non-public field of a game class is skipped, so
                    // the clone keeps the value that its constructor and field initializers gave
                    // it.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!all && (!f.IsPublic || f.IsInitOnly)))
                        continue;
                    bool ok;
                    object v = CopyValue(f.GetValue(src), map, 0, out ok);
                    if (ok)
                        f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null)
                return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string)
                return v;
            if (v is Delegate || depth > 7)
            {
                ok = false;
                return null;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList src = (IList)v;
                IList list = t.IsArray ? Array.CreateInstance(t.GetElementType(), src.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < src.Count; i++)
                {
                    bool itemOk;
                    object item = CopyValue(src[i], map, depth + 1, out itemOk);
                    if (t.IsArray)
                        list[i] = itemOk ? item : src[i];
                    else
                        list.Add(itemOk ? item : src[i]);
                }
                return list;
            }
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
            if (t.Name != "EventDelegate" && !serializable)
            {
                ok = false;
                return null;
            }
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            for (Type ct = t; ct != null && ct != typeof(object); ct = ct.BaseType)
            {
                foreach (FieldInfo f in ct.GetFields(Fields))
                {
                    bool fieldOk;
                    object fv = CopyValue(f.GetValue(v), map, depth + 1, out fieldOk);
                    f.SetValue(clone, fieldOk ? fv : null);
                }
            }
            return clone;
        }
    }

    /// <summary>Simulated by Engine.Step, not read from the clock, so runs repeat exactly.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            // Unity caps the frame's deltaTime at Time.maximumDeltaTime. This stub takes dt
            // uncapped, so one large Step moves time forward by the full amount.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
    }

    /// <summary>Keys and the mouse as the host sets them.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool pendingMouseDown;
        static bool mouseDown;
        static bool mouseHeld;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Unity reports mouse buttons 0, 1 and 2. Here every button other than 0 always gives
        /// false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        /// <summary>The key is down during the next Step only.</summary>
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        /// <summary>Moves the mouse; pressing (down after up) makes GetMouseButtonDown(0) true during the next Step.</summary>
        public static void SetMouse(Vector3 pos, bool down)
        {
            mousePosition = pos;
            if (down && !mouseHeld)
                pendingMouseDown = true;
            mouseHeld = down;
        }

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            mouseDown = pendingMouseDown;
            pendingMouseDown = false;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            mouseDown = false;
        }
    }

    /// <summary>Writes to standard error, so standard output stays the game's screen.</summary>
    public static class Debug
    {
        public static void LogWarning(object message) { Console.Error.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
    }
}
