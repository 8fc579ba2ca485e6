//stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
//only what the game's scripts and the start call; objects, frames, time, simple physics and saved
//prefs work for real, nothing is rendered and art and sound are blank placeholders
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The original must be a GameObject, or the cast throws; Unity also clones a component
            // passed in, along with its object.
            var copy = Engine.Clone((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Awake runs at once on every clone, inactive ones too; Unity holds it back until an
            // inactive object is activated.
            foreach (var c in Engine.Tree(copy).SelectMany(o => o.comps).ToArray())
            {
                Engine.Awake(c);
            }
            return copy;
        }

        //destroyed at the end of the frame, or after t seconds of game time
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static Object[] FindObjectsOfType(Type type)
        {
            // Components on inactive objects are included, and GameObject as the type finds
            // nothing because only components are searched; Unity returns only active objects and
            // can find GameObjects.
            var found = Engine.objects.SelectMany(o => o.comps).Where(type.IsInstanceOfType).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> comps = new List<Component>();
        internal bool live, keep;

        //a child of a prefab is kept out of the scene with it
        public GameObject(string name = "GameObject", Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.Attach(parent);
            if (parent == null || parent.gameObject.live)
            {
                Engine.objects.Add(this);
                live = true;
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            if (live && !Engine.building)
            {
                Engine.Awake(c);
            }
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public bool CompareTag(string t) => tag == t;

        //calls the method on every script of the object
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in comps.ToArray())
            {
                // A name that no script has passes silently; Unity's SendMessage by default logs
                // an error when nothing receives it.
                Engine.Call(c, methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.repeats.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    //the host's part: scenes are loaded through SceneManager, frames run here
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float at; public int frame; }
        internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }

        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static bool building;
        internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Repeat> repeats = new List<Repeat>();

        //a template kept out of the running scene until it is instantiated
        public static GameObject Prefab(string name)
        {
            var o = new GameObject(name);
            objects.Remove(o);
            o.live = false;
            return o;
        }

        //calls a method by name, with the arguments converted to its parameters
        public static object Call(object target, string name, params object[] args)
        {
            var m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return null;
            }
            var values = m.GetParameters().Select((p, i) => p.ParameterType.IsPrimitive ? Convert.ChangeType(args[i], p.ParameterType) : args[i]).ToArray();
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        public static void Frame(float step)
        {
            Flush();
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            var scripts = objects.SelectMany(o => o.comps).OfType<MonoBehaviour>().Where(Running).ToArray();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                // A Start that returns IEnumerator is only created here, never run; Unity runs it
                // as a coroutine.
                Call(s, "Start");
            }
            foreach (var s in scripts.Where(Running))
            {
                // Besides Awake, Start and Update, no Unity event such as FixedUpdate, LateUpdate,
                // OnEnable, OnDisable or OnDestroy is called by this loop.
                Call(s, "Update");
            }
            foreach (var r in routines.ToArray())
            {
                // A coroutine is dropped for good once its script is disabled; in Unity disabling
                // the script does not stop it, only deactivating or destroying the object does.
                if (!Running(r.owner))
                {
                    routines.Remove(r);
                }
                else if (Time.frameCount > r.frame && Time.time >= r.at)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            repeats.RemoveAll(r => !r.owner);
            foreach (var r in repeats.ToArray())
            {
                for (; Time.time >= r.next; r.next += r.rate)
                {
                    Call(r.owner, r.method);
                }
            }
            Flush();
            Input.held.Clear();
        }

        //drops every object and timer, as a fresh start of the game
        public static void Reset()
        {
            foreach (var o in objects.ToArray())
            {
                Kill(o);
            }
            doomed.Clear();
            routines.Clear();
            repeats.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
        }

        internal static bool Running(MonoBehaviour s) => s && s.enabled && s.gameObject.live && s.gameObject.activeInHierarchy;

        //as in Unity, a coroutine that throws is logged and ends
        internal static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.it.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
                more = false;
            }
            if (more)
            {
                r.at = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
                r.frame = Time.frameCount;
                routines.Add(r);
            }
        }

        internal static void Awake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject o) => new[] { o }.Concat(o.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var o = (GameObject)original.Copy();
            o.comps = original.comps.Select(c => (Component)c.Copy()).ToList();
            foreach (var c in o.comps)
            {
                c.gameObject = o;
                c.awoken = c.started = false;
            }
            o.transform = o.GetComponent<Transform>();
            o.transform.children = new List<Transform>();
            o.transform.Attach(parent);
            o.live = true;
            o.keep = false;
            objects.Add(o);
            foreach (var child in original.transform.children)
            {
                Clone(child.gameObject, o.transform);
            }
            return o;
        }

        internal static void Kill(GameObject o)
        {
            foreach (var t in Tree(o).ToArray())
            {
                t.destroyed = true;
                t.comps.ForEach(c => c.destroyed = true);
                objects.Remove(t);
            }
            o.transform.Attach(null);
        }

        internal static void Flush()
        {
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToArray())
            {
                doomed.Remove(d);
                // Only GameObjects are removed, so a component passed to Destroy stays and keeps
                // running here, while Unity removes it.
                if (d.obj is GameObject o && o)
                {
                    Kill(o);
                }
            }
        }

        internal static void Load(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
            {
                Kill(o);
            }
            Application.loadedLevel = index;
            int first = objects.Count;
            building = true;
            SceneManager.scenes[index].build();
            building = false;
            // Awake reaches components on inactive objects too; Unity calls it only once such an
            // object is activated.
            foreach (var c in objects.Skip(first).SelectMany(o => o.comps).ToArray())
            {
                Awake(c);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform up;

        internal void Attach(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        //setting the parent keeps the world position
        public Transform parent
        {
            get => up;
            set
            {
                var pos = position;
                var rot = rotation;
                Attach(value);
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z, where Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d / d.magnitude * maxDistanceDelta;
        }

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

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

        static Quaternion Axis(float degrees, Vector3 axis)
        {
            float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
        }

        //z first, then x, then y, as Unity turns
        public static Quaternion Euler(float x, float y, float z) => Axis(y, new Vector3(0, 1, 0)) * Axis(x, new Vector3(1, 0, 0)) * Axis(z, Vector3.forward);

        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Asin(forward.y / forward.magnitude) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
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
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    //a move, turn and scale, as much of a matrix as the scripts use
    public struct Matrix4x4
    {
        Vector3 t, s;
        Quaternion r;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { t = pos, r = q, s = s };
        public Vector3 MultiplyPoint(Vector3 point) => t + r * Vector3.Scale(point, s);
        public Vector3 MultiplyVector(Vector3 v) => r * Vector3.Scale(v, s);
    }

    public struct Rect
    {
    }

    public class AsyncOperation
    {
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);
        public static float PingPong(float t, float length) => length - Math.Abs(Repeat(t, length * 2) - length);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManager.LoadScene(SceneManager.scenes.FindIndex(s => s.name == name));

        public static void Quit()
        {
            // Only prints and sets Engine.quit; the process does not end here, unlike Unity's
            // player, which closes.
            Console.WriteLine("Application: quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("Application: open " + url);
    }

    //kept in a plain file: playerprefs.txt in the working folder, or the file that PLAYERPREFS names
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs()
        {
            var p = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
            if (p != path)
            {
                path = p;
                prefs = File.Exists(p) ? File.ReadAllLines(p).Select(l => l.Split('\t', 2)).ToDictionary(l => l[0], l => l[1]) : new Dictionary<string, string>();
            }
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            // The whole file is rewritten on every set, so values reach disk at once; Unity keeps
            // them in memory until PlayerPrefs.Save or quitting.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        static string Get(string key) => Prefs().TryGetValue(key, out var v) ? v : null;
        public static bool HasKey(string key) => Prefs().ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Prefs().Clear();
            File.Delete(path);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    //one shape for every collider: a box along the world axes around the object
    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
        public bool isTrigger;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal float Distance(Vector3 p)
        {
            float sum = 0;
            for (int i = 0; i < 3; i++)
            {
                float d = Math.Max(Math.Max(min[i] - p[i], p[i] - max[i]), 0);
                sum += d * d;
            }
            return MathF.Sqrt(sum);
        }

        internal bool Touches(Collider other) => Enumerable.Range(0, 3).All(i => min[i] <= other.max[i] && other.min[i] <= max[i]);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<Collider>()).ToArray();

        //the nearest solid collider along the ray; one that holds the start is not hit
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            direction = direction / direction.magnitude;
            // Triggers are never hit here; Unity's raycast hits triggers by default as well.
            foreach (var c in Colliders.Where(c => !c.isTrigger && c.Distance(origin) > 0))
            {
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (direction[i] == 0)
                    {
                        far = origin[i] < c.min[i] || origin[i] > c.max[i] ? -1 : far;
                        continue;
                    }
                    float a = (c.min[i] - origin[i]) / direction[i], b = (c.max[i] - origin[i]) / direction[i];
                    if (Math.Min(a, b) > near)
                    {
                        near = Math.Min(a, b);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (axis >= 0 && near <= far && near < hitInfo.distance)
                {
                    var normal = new float[3];
                    normal[axis] = -Math.Sign(direction[axis]);
                    hitInfo = new RaycastHit { collider = c, distance = near, point = origin + direction * near, normal = new Vector3(normal[0], normal[1], normal[2]) };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders.Where(c => c.Distance(position) <= radius).ToArray();
    }

    //moves its object, stands on the ground plane y = 0 and tells the object's scripts what it touches
    public class CharacterController : Collider
    {
        public bool isGrounded;
        public Vector3 velocity;
        HashSet<Collider> inside = new HashSet<Collider>();

        public void Move(Vector3 motion)
        {
            var start = transform.position;
            var p = start + motion;
            float bottom = p.y + center.y - size.y / 2;
            isGrounded = bottom <= 0;
            if (isGrounded)
            {
                p.y -= bottom;
            }
            // The full motion is taken even into solid colliders, which are only reported; Unity's
            // controller is stopped and slides along them.
            transform.position = p;
            velocity = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
            var touched = Physics.Colliders.Where(c => c != this && Touches(c)).ToArray();
            inside.IntersectWith(touched);
            foreach (var c in touched)
            {
                if (!c.isTrigger)
                {
                    gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c });
                }
                else if (inside.Add(c))
                {
                    // Only the controller's own scripts hear of the trigger, and OnTriggerExit is
                    // never sent; Unity also sends OnTriggerEnter to the trigger's object and
                    // OnTriggerExit on leaving.
                    gameObject.SendMessage("OnTriggerEnter", c);
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 force, torque;
        /// <summary>
        /// Forces only add up in force and torque; nothing moves or turns the body and there is no
        /// gravity, unlike Unity's physics.
        /// </summary>
        public void AddRelativeForce(float x, float y, float z) => force = force + transform.TransformDirection(new Vector3(x, y, z));
        public void AddRelativeTorque(float x, float y, float z) => torque = torque + transform.TransformDirection(new Vector3(x, y, z));
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;
        float end = -1;

        /// <summary>
        /// The end is counted in scaled game time, so with Time.timeScale at 0 a clip never ends
        /// here; Unity's audio plays on in real time.
        /// </summary>
        public void Play() => end = Time.time + (clip ? clip.length : 0);
        public bool isPlaying => loop ? end >= 0 : Time.time < end;
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        public string playing;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public void Play(string animation) => playing = animation;
        public void CrossFade(string animation) => playing = animation;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor, ambientLight;
        public static float fogStartDistance, fogEndDistance;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public enum KeyCode
    {
        Escape
    }

    //set by the start from what is typed
    public static class Input
    {
        public static Vector3 acceleration;
        public static HashSet<string> held = new HashSet<string>();
        /// <summary>
        /// Engine.Frame empties held at its end, so a button counts as held only until then unless
        /// added again; Unity reports it for as long as it is pressed.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: vibrate");
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

        public static void DrawRay(Vector3 from, Vector3 direction) =>
            Console.WriteLine($"Gizmos: {color} ray from {matrix.MultiplyPoint(from)} to {matrix.MultiplyPoint(from) + matrix.MultiplyVector(direction)}");

        public static void DrawCube(Vector3 center, Vector3 size) =>
            Console.WriteLine($"Gizmos: {color} cube at {matrix.MultiplyPoint(center)} size {matrix.MultiplyVector(size)}");
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    //the game's social platform, set by the platform's plug-in
    public static class Social
    {
        /// <summary>
        /// Null until something sets it, so every Social call throws until then; Unity falls back
        /// to a default platform.
        /// </summary>
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        //filled by the start: each scene's name and the method that builds it
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>
        /// Loads at once, inside the call: old root objects go and the new scene is built and
        /// awoken before it returns, while Unity finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ToggleGroup : Behaviour
    {
        public void SetAllTogglesOff()
        {
            foreach (Toggle t in Object.FindObjectsOfType(typeof(Toggle)))
            {
                if (t.group == this)
                {
                    t.isOn = false;
                }
            }
        }
    }

    //turning one on turns the others of its group off
    public class Toggle : Behaviour
    {
        public ToggleGroup group;
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (value && group)
                {
                    group.SetAllTogglesOff();
                }
                on = value;
            }
        }
    }
}
