// Stand-in for the Unity engine (UnityEngine): a plain host that lets the game's scripts run, not a rebuild.
// Only the members the scripts call; no renderer, no editor. Messages by name, the transform tree,
// Instantiate with inner references, a plain 2D box physics, PlayerPrefs in memory, and Host for the program that runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal virtual bool Dead { get { return destroyed; } }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = !(a is null) && !a.Dead, bLive = !(b is null) && !b.Dead;
            return aLive || bLive ? ReferenceEquals(a, b) : true;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Copies the whole hierarchy; public fields that point inside it point at the copies.
        public static GameObject Instantiate(GameObject original)
        {
            // Only public fields are copied here, and values that are not engine objects are
            // shared by reference. Unity instead copies serialized fields, including private ones
            // marked SerializeField. Awake and OnEnable on the copy wait for the next Host.Run
            // frame, whereas Unity calls them inside Instantiate.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            return copy;
        }
        /// <summary>
        /// The rotation is ignored, unlike Unity, which applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            return copy;
        }
        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = original.active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Array array = value as Array;
            if (array != null && array.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                return array;
            }
            Object copy;
            return value is Object o && map.TryGetValue(o, out copy) ? copy : value;
        }

        // The object goes at the end of the frame, or after t seconds.
        public static void Destroy(GameObject obj, float t = 0)
        {
            // Only GameObjects can be destroyed here, while Unity also destroys single components.
            // The delay counts down by deltaTime from this same frame, so with 0.02 s frames, t =
            // 0.05 removes the object after the third frame's LateUpdate.
            Host.doomed[obj] = t;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, isPrefab;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }
        public bool activeSelf { get { return active; } }
        // active in the scene: not destroyed, not a prefab, and every parent active
        internal bool Live { get { return !destroyed && active && !isPrefab && (transform.parent is null || transform.parent.gameObject.Live); } }
        /// <summary>
        /// Awake, OnEnable and OnDisable follow only at the start of the next Host.Run frame, and
        /// the same holds for changing enabled; Unity calls them at once.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.all.Add(c);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }
        public void SendMessage(string methodName)
        {
            if (!Host.Send(this, methodName)) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool Dead { get { return gameObject.destroyed; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// The parent's rotation and scale are ignored, unlike in Unity, where they affect the
        /// world position.
        /// </summary>
        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent is null ? value : value - parent.position; }
        }
        public Vector3 up { get { return Vector3.up; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (!(parent is null)) parent.children.Remove(this);
            parent = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform { public Vector2 sizeDelta; }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Next()) Host.coroutines.Add(coroutine);
            return coroutine;
        }
        // Awake once active in the scene, then OnEnable/OnDisable as it turns on or off
        internal void Wake()
        {
            if (gameObject.Live && !awoken)
            {
                awoken = true;
                Host.Call(this, "Awake");
            }
            if (awoken && isOn != (gameObject.Live && enabled))
            {
                isOn = !isOn;
                Host.Call(this, isOn ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float wait;
        internal bool Next()
        {
            wait -= Time.deltaTime;
            if (wait > 0) return true;
            if (!routine.MoveNext()) return false;
            WaitForSeconds w = routine.Current as WaitForSeconds;
            // Any other yielded value, including a nested IEnumerator or Coroutine, resumes on the
            // next frame, whereas Unity waits for a nested coroutine to finish.
            wait = w != null ? w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspectorAttribute : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        /// <summary>
        /// Math.Clamp throws ArgumentException when min exceeds max; Unity's Mathf.Clamp does not
        /// throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves them to disk.
        /// </summary>
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    // A frame is one fixed step of 0.02 s, scaled by timeScale.
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
    }

    public enum KeyCode { Space, Escape, LeftArrow, RightArrow, DownArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit()
        {
            if (quitting != null) quitting();
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        /// <summary>
        /// The enabled flag is not checked, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Host.all.OfType<Camera>().FirstOrDefault(c => c.gameObject.Live && c.gameObject.CompareTag("MainCamera")); } }
    }

    public class AudioListener : Behaviour { }
    public class Canvas : Behaviour { }
    public class SpriteRenderer : Behaviour { public bool flipX; }
    public class TextMesh : Component { public string text; }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Logs the clip's name instead of playing sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { Debug.Log("[声音] " + clip.name); }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public float gravityScale = 1;
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 Center { get { return transform.position; } }
        /// <summary>
        /// Transform scale is ignored, unlike Unity, which scales the box by it.
        /// </summary>
        internal Vector2 Half { get { return ((BoxCollider2D)this).size * 0.5f; } }

        // How far two boxes overlap on each axis (negative: the gap), the first moved by shift.
        internal static Vector2 Overlap(Collider2D a, Vector2 shift, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center;
            return new Vector2(a.Half.x + b.Half.x - Math.Abs(ca.x + shift.x - cb.x), a.Half.y + b.Half.y - Math.Abs(ca.y + shift.y - cb.y));
        }
        static float Middle(float ca, float ha, float cb, float hb) { return (Math.Max(ca - ha, cb - hb) + Math.Min(ca + ha, cb + hb)) / 2; }

        // The solid colliders that this box would touch moved by direction * distance.
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            // Only the end position is tested, with no sweep along the path, so a thin collider
            // that is passed over is missed. The contact filter is ignored, triggers are always
            // skipped, and the normal is just the reversed direction.
            int count = 0;
            Vector2 shift = direction * distance, c = Center + (Vector3)shift;
            foreach (Collider2D other in Host.Colliders())
            {
                Vector2 o = Overlap(this, shift, other), oc = other.Center;
                if (other.gameObject == gameObject || other.isTrigger || o.x <= 0 || o.y <= 0 || count == results.Length) continue;
                results[count++] = new RaycastHit2D
                {
                    collider = other,
                    normal = direction * -1,
                    point = new Vector2(Middle(c.x, Half.x, oc.x, other.Half.x), Middle(c.y, Half.y, oc.y, other.Half.y))
                };
            }
            return count;
        }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class Collision2D { public GameObject gameObject; }
    public struct ContactFilter2D { }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal, point;
    }

    // For the program that hosts the game (Unity's player loop and asset database), not for the game's scripts.
    public static class Host
    {
        internal static List<Component> all = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                MonoBehaviour[] scripts = all.OfType<MonoBehaviour>().ToArray();
                foreach (MonoBehaviour m in scripts) m.Wake();
                foreach (MonoBehaviour m in scripts)
                    if (m.isOn && !m.started)
                    {
                        m.started = true;
                        Call(m, "Start");
                    }
                // FixedUpdate and one physics step run once per frame whenever timeScale is above
                // 0, using the unscaled fixedDeltaTime. A timeScale of 0.5 therefore halves
                // deltaTime but not physics speed, unlike Unity.
                if (Time.timeScale > 0)
                {
                    Broadcast("FixedUpdate");
                    Step();
                }
                Broadcast("Update");
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.owner.gameObject.Live || !c.Next()) coroutines.Remove(c);
                Broadcast("LateUpdate");
                foreach (GameObject go in doomed.Keys.ToArray())
                    if ((doomed[go] -= Time.deltaTime) <= 0) Kill(go);
                Input.down.Clear();
            }
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }
        public static void Release(KeyCode key) { Input.held.Remove(key); }

        // A prefab is out of the scene; with a path, Resources.Load finds it.
        public static void AddPrefab(GameObject prefab, string path = null)
        {
            prefab.isPrefab = true;
            if (path != null) Resources.assets[path] = prefab;
        }

        // Clears the scene, PlayerPrefs, input and time.
        public static void Reset()
        {
            foreach (Component c in all.ToArray()) Kill(c.gameObject);
            all.Clear();
            coroutines.Clear();
            contacts.Clear();
            PlayerPrefs.values.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Resources.assets.Clear();
            Time.timeScale = 1;
        }

        static void Kill(GameObject go)
        {
            doomed.Remove(go);
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                // Only OnDestroy is called here; Unity first calls OnDisable on a behaviour that
                // is still enabled.
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                all.Remove(c);
            }
            if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>().ToArray())
                if (m.started && m.enabled && m.gameObject.Live) Call(m, message);
        }

        internal static bool Call(Component c, string message, params object[] args)
        {
            // Only a method whose parameters accept the passed arguments is found, so an
            // OnCollisionEnter2D declared without a parameter is never called here, while Unity
            // calls it.
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray(args), null);
            if (method != null) method.Invoke(c, args);
            return method != null;
        }

        internal static bool Send(GameObject go, string message, params object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) found |= Call(m, message, args);
            return found;
        }

        internal static List<Collider2D> Colliders()
        {
            return all.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.Live && (c.GetComponent<Rigidbody2D>() == null || c.GetComponent<Rigidbody2D>().simulated)).ToList();
        }

        // One physics step: gravity and velocity, solid boxes pushed apart, then enter/exit messages.
        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in all.OfType<Rigidbody2D>().ToArray())
            {
                if (!body.simulated || !body.gameObject.Live || body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position += body.velocity * dt;
            }
            List<Collider2D> colliders = Colliders();
            foreach (Collider2D a in colliders)
            {
                Rigidbody2D body = a.GetComponent<Rigidbody2D>();
                if (a.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic) continue;
                foreach (Collider2D b in colliders)
                {
                    Vector2 o = Collider2D.Overlap(a, Vector2.zero, b);
                    if (b.isTrigger || b.gameObject == a.gameObject || o.x <= 0 || o.y <= 0) continue;
                    bool below = a.Center.y < b.Center.y, left = a.Center.x < b.Center.x;
                    // Each dynamic body is pushed out by the full overlap along the shallower
                    // axis, and its velocity into the contact is zeroed. There is no mass,
                    // friction or bounce, unlike Unity's 2D physics.
                    Vector3 push = o.x < o.y ? new Vector3(left ? -o.x : o.x, 0) : new Vector3(0, below ? -o.y : o.y);
                    body.transform.position += push;
                    if (push.x * body.velocity.x < 0) body.velocity.x = 0;
                    if (push.y * body.velocity.y < 0) body.velocity.y = 0;
                }
            }
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 o = Collider2D.Overlap(a, Vector2.zero, b);
                    if (a.gameObject == b.gameObject || o.x < -0.01f || o.y < -0.01f) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) Meet(a, b, "Enter");
                }
            foreach ((Collider2D a, Collider2D b) in contacts)
                if (!now.Contains((a, b))) Meet(a, b, "Exit");
            contacts = now;
        }

        static void Meet(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            for (int k = 0; k < 2; k++, (a, b) = (b, a))
                Send(a.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? (object)b : new Collision2D { gameObject = b.gameObject });
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

// GameController names these namespaces and uses nothing in them.
namespace UnityEngine.Events { class Empty { } }

namespace UnityEngine.SceneManagement { class Empty { } }
