// Stand-in for UnityEngine (the Unity engine), not the engine itself: one scene of GameObjects,
// a frame loop that the host runs (Application.RunFrame), boxes for physics, a CharacterController
// on the ground plane y = 0, an Animator that plays the states the host describes, and sound that
// only writes the clip's name to the log. Only what the scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal string objName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Application.destroys.Add((obj, Time.now + t));
        }

        // copies the object with its children and components; references inside the copy point at the copy
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is Behaviour b) b.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            map[original] = copy;
            copy.transform = (Transform)map[original.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            copy.transform.SetParent(parent);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is UnityEvent e)
            {
                var n = new UnityEvent();
                foreach (var call in e.calls) n.AddListener((UnityAction)Remap(call, map));
                return n;
            }
            if (v is Delegate d)
            {
                var target = Remap(d.Target, map);
                return target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
            }
            if (!v.GetType().IsDefined(typeof(CompilerGeneratedAttribute))) return v;
            var closure = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(closure, Remap(f.GetValue(closure), map));
            return closure;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            objName = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
            scene.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable runs on the object's scripts
        /// when it is shown or hidden.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component AddComponent(Type type)
        {
            // a required component is added first, when it is a component that can be made and is missing
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.type.IsSubclassOf(typeof(Component)) && !r.type.IsAbstract && !components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: switching it calls neither OnEnable nor OnDisable, unlike
        /// Unity, where enabled is a property that calls them.
        /// </summary>
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing in this stub, where Unity returns a Coroutine; as in Unity, the routine
        /// runs to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Application.Resume(new Application.Routine { owner = this, routine = routine });
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Application.routines.RemoveAll(r => r.routine == routine);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Keeps localPosition and localRotation, so the world position moves with the new parent,
        /// whereas Unity's SetParent(p) keeps the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            // No scale of the parent enters here, unlike Unity: a child at local (1, 0, 0) of a
            // parent scaled 2 sits at parent + (1, 0, 0), not + (2, 0, 0).
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal IEnumerable<Transform> Hierarchy()
        {
            yield return this;
            foreach (var child in children.ToList())
                foreach (var t in child.Hierarchy())
                    yield return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // Unity's rotations: Euler angles in degrees, applied z, then x, then y
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 a = fromDirection.normalized, b = toDirection.normalized;
            float d = Vector3.Dot(a, b);
            if (d < -0.9999f)
            {
                var axis = Vector3.Cross(a, new Vector3(1, 0, 0));
                return AngleAxis(180, (axis.magnitude < 0.01f ? Vector3.Cross(a, Vector3.up) : axis).normalized);
            }
            var c = Vector3.Cross(a, b);
            var q = new Quaternion(c.x, c.y, c.z, 1 + d);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
                float pitch = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1)), yaw = Mathf.Atan2(f.x, f.z), roll = Mathf.Atan2(r.y, u.y);
                return new Vector3(Angle(pitch), Angle(yaw), Angle(roll));
            }
        }

        static float Angle(float radians) => ((radians * Mathf.Rad2Deg) % 360 + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color magenta => new Color(1, 0, 1);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        internal const float Deg2Rad = 0.017453292f;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        // a critically damped spring from current towards the nearest equal angle of target, over one frame
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float delta = ((target - current) % 360 + 540) % 360 - 180;
            float omega = 2f / Math.Max(0.0001f, smoothTime), dt = Time.deltaTime;
            float offset = -delta, step = (currentVelocity + omega * offset) * dt, decay = (float)Math.Exp(-omega * dt);
            currentVelocity = (currentVelocity - omega * step) * decay;
            return current + delta + (offset + step) * decay;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers, unlike Unity, whose seed differs
        /// between runs; Clear does not reset it.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
        internal static double now;
    }

    public enum KeyCode
    {
        Space
    }

    // no keyboard is attached: the host sets the keys held and the axes
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class Debug
    {
        public static List<string> log = new List<string>();
        public static void Log(object message) => log.Add(message?.ToString());
        public static void LogError(object message) => log.Add("error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        /// <summary>
        /// Stored but never read by RunFrame, where Unity would cap the frame rate; the step is
        /// whatever deltaTime the host passes.
        /// </summary>
        public static int targetFrameRate = -1;
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static List<Routine> routines = new List<Routine>();
        static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public double wake;
        }

        public static void Clear()
        {
            GameObject.scene.Clear();
            destroys.Clear();
            routines.Clear();
            Debug.log.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
            Time.now = 0;
            targetFrameRate = -1;
        }

        // one frame in Unity's order: Start, FixedUpdate, Update, coroutines, Animator, LateUpdate, destroys
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frame++;
            // Neither Awake nor OnEnable is ever called, unlike Unity; Start is the first method a
            // script gets, in the first RunFrame after it is made.
            foreach (var b in Behaviours().Where(b => !b.started)) 
                if (Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Runs exactly once a frame with the frame's deltaTime, unlike Unity, which runs
            // FixedUpdate at a fixed step, zero or more times a frame.
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "FixedUpdate");
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && Time.now >= r.wake && routines.Remove(r)) Resume(r);
            }
            foreach (var a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Step(deltaTime);
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.now).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g)
                {
                    g.transform.SetParent(null);
                    foreach (var t in g.transform.Hierarchy()) t.gameObject.destroyed = true;
                    GameObject.scene.RemoveAll(o => o.destroyed);
                }
                else if (d.obj is Component c && c.gameObject.components.Remove(c)) c.destroyed = true;
            }
            Time.now += deltaTime;
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();
        static bool Live(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                return;
            }
            r.frame = frame;
            // Only WaitForSeconds delays by time; any other yielded value, null included, resumes
            // in the next frame.
            r.wake = Time.now + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        // calls a lifecycle or message method found by name, private or public; an exception is logged as Unity does
        internal static void Call(object target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    // every enabled Collider on an active object is a box: position +- localScale / 2, turned with nothing
    public static class Physics
    {
        static IEnumerable<Collider> Boxes() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
        static (Vector3, Vector3) Bounds(Collider c) => (c.transform.position - c.transform.localScale / 2, c.transform.position + c.transform.localScale / 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var c in Boxes())
            {
                var (min, max) = Bounds(c);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-7f)
                    {
                        if (o < min[i] || o > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > 0 && near <= far && near <= maxDistance)
                {
                    maxDistance = near;
                    float side = ray.direction[axis] > 0 ? -1 : 1;
                    hitInfo = new RaycastHit
                    {
                        collider = c,
                        point = ray.origin + ray.direction * near,
                        normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0)
                    };
                }
            }
            return hitInfo.collider != null;
        }

        // the boxes on the mask's layers within radius of the segment from the ray's origin to maxDistance along it
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Boxes().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = Bounds(c);
                // The path is sampled at 21 points, maxDistance / 20 apart (0.1 m for 2 m), where
                // Unity sweeps the sphere continuously.
                for (int i = 0; i <= 20; i++)
                {
                    var p = ray.origin + ray.direction * (maxDistance * i / 20);
                    var q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
                    if (Vector3.Distance(p, q) <= radius)
                    {
                        hits.Add(new RaycastHit { collider = c, point = q, normal = (p - q).normalized });
                        break;
                    }
                }
            }
            return hits.ToArray();
        }
    }

    public abstract class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    // moves only while enabled and stands on the ground plane y = 0; nothing else stops it
    public class CharacterController : Collider
    {
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Renderer : Behaviour
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Always two points, with no positionCount as Unity's LineRenderer has; an index past 1
        /// throws.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        // field of view 60
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float k = (float)Math.Tan(30 * Mathf.Deg2Rad) / (Screen.height / 2f);
            return new Ray(transform.position, transform.rotation * new Vector3((pos.x - Screen.width / 2f) * k, (pos.y - Screen.height / 2f) * k, 1));
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // no sound device: a clip played is its name in the log
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip?.name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("sound: " + clip?.name);
    }

    public class AvatarMask : Object
    {
    }

    public class AnimationEvent
    {
    }

    // the stand-in of a controller asset's state: its layer, its length in seconds, the bool that
    // holds it (or null), events at a normalized time that call a method by name, and behaviours
    public class AnimatorState
    {
        public string name;
        public int layer;
        public float length = 1;
        public string whileBool;
        public List<(float time, string method)> events = new List<(float, string)>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    // a layer's first state is its default
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            // Shares the base controller's state list rather than overriding clips as Unity does,
            // so every override of one controller plays the same states.
            states = controller.states;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string stateName) => name == stateName;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        readonly Dictionary<int, AnimatorState> current = new Dictionary<int, AnimatorState>();
        readonly Dictionary<int, float> times = new Dictionary<int, float>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float> { { 0, 1 } };
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (value == controller) return;
                controller = value;
                current.Clear();
                foreach (var s in value.states) if (!current.ContainsKey(s.layer)) Enter(s);
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out var w) ? w : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current.TryGetValue(layerIndex, out var s) ? new AnimatorStateInfo { name = s.name, normalizedTime = times[layerIndex] } : default;
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            // Enters the named state at once and ignores the duration, where Unity blends over it;
            // a name not in the controller throws from First.
            Enter(controller.states.First(s => s.name == stateName));
        }

        AnimatorState Default(int layer) => controller.states.First(s => s.layer == layer);

        void Enter(AnimatorState state)
        {
            current[state.layer] = state;
            times[state.layer] = 0;
            foreach (var b in state.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(state.layer), state.layer);
        }

        // a layer in its default state, or in a state held by a bool, goes to the first state whose bool is true;
        // a state played to its end returns to the default, a held one (and the default) loops
        internal void Step(float dt)
        {
            foreach (var layer in current.Keys.ToList())
            {
                var s = current[layer];
                float from = times[layer], to = from + dt / s.length;
                times[layer] = to;
                foreach (var e in s.events)
                    if (e.time > from && e.time <= to)
                        foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
                            Application.Call(b, e.method, new AnimationEvent());
                if (!current.TryGetValue(layer, out var now) || now != s) continue;
                var held = controller.states.FirstOrDefault(w => w.layer == layer && w.whileBool != null && bools.TryGetValue(w.whileBool, out var on) && on) ?? Default(layer);
                if ((s == Default(layer) || s.whileBool != null) && s != held) Enter(held);
                else if (to >= 1 && (s == Default(layer) || s.whileBool != null)) times[layer] = to % 1;
                else if (to >= 1) Enter(Default(layer));
            }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
