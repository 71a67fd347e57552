// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string mName = "";
        internal bool destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                return (object)c != null && (object)c.mGameObject != null ? c.mGameObject.mName : mName;
            }
            set
            {
                Component c = this as Component;
                if ((object)c != null && (object)c.mGameObject != null)
                    c.mGameObject.mName = value;
                else
                    mName = value;
            }
        }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b))
                return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !Dead(exists); }
        /// <summary>
        /// Compares references only, so a destroyed object does not Equal null here; Unity's Equals
        /// answers as == does, where it does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, true, position, rotation);
        }

        /// <summary>Removed at the end of the current frame (Engine.Step).</summary>
        public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        /// <summary>
        /// Sets the flag on any object, a child included, with no warning; Unity keeps only root
        /// objects across loads and warns when given anything else.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
                go = ((Component)target).mGameObject;
            if ((object)go != null)
                go.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool activeInHier;
        internal bool inScene;
        internal bool dying;
        internal bool keepOnLoad;
        public int layer;
        public string tag = "Untagged";
        public GameObject() : this("New Game Object") { }

        /// <summary>A new active root object in the scene.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool scene)
        {
            mName = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            components.Add(mTransform);
            inScene = scene;
            if (scene)
            {
                activeInHier = true;
                Engine.Roots.Add(this);
            }
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return activeInHier; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
                return;
            mActiveSelf = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the components named by [RequireComponent] first; Awake and OnEnable run now when active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            Component c = Attach(type);
            Engine.OnAdded(c);
            return c;
        }

        /// <summary>Adds a component with no life-cycle call.</summary>
        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null)
                Engine.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            }
            return null;
        }

        /// <summary>Depth first, this object included; only objects whose activeSelf chain is on.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!mActiveSelf)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in mTransform.children)
            {
                T found = child.mGameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!mActiveSelf && !includeInactive)
                return;
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            }
            foreach (Transform child in mTransform.children)
                child.mGameObject.Collect(list, includeInactive);
        }

        /// <summary>Calls the method (public or not, 0 or 1 parameter) on every MonoBehaviour of this object if it is active.</summary>
        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

        /// <summary>An active object in the scene by name, or by path "A/B/C" ("/A/..." for a root).</summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                GameObject found = FindIn(root, parts, fromRoot);
                if ((object)found != null)
                    return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] parts, bool fromRoot)
        {
            if (!go.activeInHier || go.destroyed)
                return null;
            if (go.mName == parts[parts.Length - 1])
            {
                Transform t = go.mTransform;
                int i = parts.Length - 1;
                while (i > 0 && (object)t.mParent != null && t.mParent.mGameObject.mName == parts[i - 1])
                {
                    t = t.mParent;
                    i--;
                }
                if (i == 0 && (!fromRoot || (object)t.mParent == null))
                    return go;
            }
            foreach (Transform child in go.mTransform.children)
            {
                GameObject found = FindIn(child.mGameObject, parts, fromRoot);
                if ((object)found != null)
                    return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }
        public AudioSource audio { get { return mGameObject.GetComponent<AudioSource>(); } }
        public Collider collider { get { return mGameObject.GetComponent<Collider>(); } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        /// <summary>Turning a MonoBehaviour on or off on an active object calls OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                MonoBehaviour b = this as MonoBehaviour;
                if ((object)b != null && (object)mGameObject != null && mGameObject.activeInHier && b.awoken)
                {
                    if (value)
                        Engine.EnableBehaviour(b);
                    else
                        Engine.DisableBehaviour(b);
                }
            }
        }
    }

    /// <summary>Receives Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Beside these flags the class adds nothing; Unity's MonoBehaviour also offers
        /// StartCoroutine, Invoke and print.
        /// </summary>
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 mLocalPosition = Vector3.zero;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;
        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return (object)mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>Re-parents keeping the world position, rotation and scale, as Unity does.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Transform np = (object)value != null && value.destroyed ? null : value;
                if (ReferenceEquals(np, mParent))
                    return;
                Vector3 wp = position;
                Quaternion wr = rotation;
                Vector3 ws = lossyScale;
                GameObject go = mGameObject;
                if ((object)mParent != null)
                    mParent.children.Remove(this);
                else
                    Engine.Roots.Remove(go);
                mParent = np;
                if ((object)np != null)
                {
                    np.children.Add(this);
                    Engine.SetInScene(go, np.mGameObject.inScene);
                    Vector3 ps = np.lossyScale;
                    mLocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                else
                {
                    if (go.inScene)
                        Engine.Roots.Add(go);
                    mLocalScale = ws;
                }
                position = wp;
                rotation = wr;
                Engine.RefreshActive(go);
            }
        }

        /// <summary>
        /// An index out of range lets the list's ArgumentOutOfRangeException through, whereas Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by path "A/B" (inactive ones too), or null.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.mGameObject.mName == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 axis, float angle) { mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds one required type; Unity's attribute also takes two or three types, kept in
        /// m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
