// Stand-in for the Unity engine (UnityEngine): cameras, colliders, physics that hits only what the host's touch puts under the finger and tells colliders that meet, renderers and materials, audio that prints what it plays and pauses, animators, navigation in straight lines, the Android bridge.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Treated as orthographic, looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera active in the scene tagged "MainCamera", else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject root in Engine.Roots)
                {
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                    {
                        if (cam.enabled && cam.gameObject.activeInHierarchy)
                        {
                            if (cam.gameObject.tag == "MainCamera")
                                return cam;
                            first = first ?? cam;
                        }
                    }
                }
                return first;
            }
        }

        public static Camera mainCamera { get { return main; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographicSize * 2f;
            float w = h * Screen.width / Screen.height;
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * w, (position.y - 0.5f) * h, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
            return new Ray(p, transform.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider otherCollider;
    }

    /// <summary>Made by Physics.Step, or by whoever sends OnCollisionEnter; its one contact is at the hearer's position.</summary>
    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public enum ForceMode
    {
        Impulse = 1,
        VelocityChange = 2,
    }

    /// <summary>No physics: forces are accepted and do nothing.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(float x, float y, float z, ForceMode mode) { }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> meeting = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Run by Engine.Step: when the bounds of two enabled colliders on active objects come to
        /// overlap, both objects hear OnTriggerEnter with the other's collider if either is a trigger,
        /// else OnCollisionEnter with a Collision touching the other; once until they part. No forces.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject root in Engine.Roots)
                all.AddRange(Array.FindAll(root.GetComponentsInChildren<Collider>(), c => c.enabled));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> met = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].gameObject == all[j].gameObject || !Overlap(all[i].bounds, all[j].bounds))
                        continue;
                    now.Add((all[i], all[j]));
                    if (!meeting.Contains((all[i], all[j])))
                        met.Add((all[i], all[j]));
                }
            }
            meeting = now;
            foreach ((Collider a, Collider b) in met)
            {
                Meet(a, b);
                Meet(b, a);
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center;
            Vector3 s = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        static void Meet(Collider self, Collider other)
        {
            if (self.isTrigger || other.isTrigger)
            {
                Engine.Send(self.gameObject, "OnTriggerEnter", other, true, false);
                return;
            }
            Collision collision = new Collision();
            collision.contacts = new ContactPoint[] { new ContactPoint { point = self.transform.position, otherCollider = other } };
            Engine.Send(self.gameObject, "OnCollisionEnter", collision, true, false);
        }

        /// <summary>Hits nothing.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        /// <summary>The object under the finger, set by whoever stands in for the touch screen.</summary>
        public static Transform touched;

        /// <summary>A ray from the screen hits the touched object, if any, and nothing else.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (touched == null)
                return false;
            hitInfo.transform = touched;
            hitInfo.point = touched.position;
            hitInfo.collider = touched.GetComponent<Collider>();
            return true;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.mName = name;
            return s;
        }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }

        public Material(Material source)
        {
            mName = source.mName;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return HasProperty("_Color") ? colors["_Color"] : Color.white; }
            set { colors["_Color"] = value; }
        }

        public bool HasProperty(string propertyName) { return propertyName == "_Color" || colors.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
    }

    /// <summary>.material / .materials give this renderer its own copies named "X (Instance)", as Unity does.</summary>
    public class Renderer : Component
    {
        public bool useLightProbes;
        public Material[] sharedMaterials = new Material[] { new Material() { mName = "Default-Diffuse" } };
        [NonSerialized]
        bool instanced;

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        if ((object)sharedMaterials[i] != null)
                        {
                            Material m = new Material(sharedMaterials[i]);
                            m.mName = sharedMaterials[i].mName + " (Instance)";
                            sharedMaterials[i] = m;
                        }
                    }
                }
                return (Material[])sharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = (Material[])value.Clone();
                instanced = false;
            }
        }

        public Material material
        {
            get { return sharedMaterials.Length > 0 ? materials[0] : null; }
            set { materials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1f;
    }

    public class AudioClip : Object { }

    /// <summary>No sound: prints the name of each clip it plays or pauses.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if ((object)clip == null)
                return;
            playing = true;
            Console.WriteLine("[Audio] play " + clip.name);
        }

        public void Pause()
        {
            if (playing && (object)clip != null)
                Console.WriteLine("[Audio] pause " + clip.name);
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) { }
    }

    public class AnimationState
    {
        public float time;
    }

    /// <summary>Holds no clips: enumerates no states.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    /// <summary>
    /// Moves its object each frame in a straight line towards its destination at its speed, until
    /// within stoppingDistance. Stop() halts it; a new destination moves it again.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        public float speed = 3.5f;
        public float stoppingDistance;
        bool moving;
        Vector3 target;
        public NavMeshAgent() { agents.Add(this); }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            moving = true;
            return true;
        }

        public void Stop() { moving = false; }

        internal static void MoveAll(float deltaTime)
        {
            agents.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in agents.ToArray())
            {
                if (!a.moving || !a.mEnabled || !a.gameObject.activeInHierarchy)
                    continue;
                Transform t = a.transform;
                Vector3 dir = a.target - t.position;
                float left = dir.magnitude - a.stoppingDistance;
                if (left <= 0f)
                    continue;
                dir.y = 0f;
                if (dir.sqrMagnitude > 1e-6f)
                    t.rotation = Quaternion.LookRotation(dir);
                t.position = Vector3.MoveTowards(t.position, a.target, Math.Min(left, a.speed * deltaTime));
            }
        }
    }

    /// <summary>The Android side of the ad SDK: prints each call and answers with no ad.</summary>
    public class AndroidJavaObject
    {
        readonly string javaName;

        internal AndroidJavaObject(string name) { javaName = name; }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Ad] AndroidJavaObject.Call " + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Console.WriteLine("[Ad] " + javaName + ".GetStatic " + fieldName);
            if (typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { Console.WriteLine("[Ad] AndroidJavaClass " + className); }
    }
}
