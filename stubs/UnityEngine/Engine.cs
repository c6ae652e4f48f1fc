// Stand-in for Unity: the frame loop, messages, coroutines, plain 2D contacts, scenes and assets.
// Host is not Unity's: it is what the host program (example/Player) uses to play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        /// <summary>
        /// Time moves exactly 0.02 s per Host.Frame, so after 50 frames time is 1.0. deltaTime is
        /// always that fixed step too, unlike Unity, where it is the real frame time.
        /// </summary>
        public static float time { get { return Host.frameCount * fixedDeltaTime; } }
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Input
    {
        public static float GetAxis(string axisName) { float v; return Host.axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetButton(string buttonName) { return Host.buttons.ContainsKey(buttonName); }
        public static bool GetButtonDown(string buttonName) { int f; return Host.buttons.TryGetValue(buttonName, out f) && f == Host.frameCount; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.nextLevel = name; }
        /// <summary>
        /// Quit here only sets Host.quit, which stops the Player's command loop, and prints a line;
        /// a built Unity player closes.
        /// </summary>
        public static void Quit() { Host.quit = true; Host.Print("Application.Quit"); }
    }

    public static class Resources
    {
        /// <summary>
        /// Resources.Load here only looks up Host.assets by exact name, not Resources folders; a
        /// missing name gives null.
        /// </summary>
        public static Object Load(string path) { Object asset; return Host.assets.TryGetValue(path, out asset) ? asset : null; }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        /// <summary>
        /// Prefs live in PlayerPrefs.txt in the working directory, one key=value line each, read
        /// once on first use. SetString rewrites the file at once, whereas Unity uses platform
        /// storage.
        /// </summary>
        static Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static string GetString(string key) { string v; return prefs.TryGetValue(key, out v) ? v : ""; }
        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message.ToString()); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        /// <summary>
        /// DrawLine draws nothing here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Host
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static bool quit;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int frameCount;
        internal static string nextLevel;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Print(string line) { Console.WriteLine(line); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetButton(string buttonName, bool held)
        {
            if (!held) buttons.Remove(buttonName);
            else if (!buttons.ContainsKey(buttonName)) buttons[buttonName] = frameCount + 1;
        }

        // Takes an object built by the host out of the scene and keeps it as an asset under its name.
        public static GameObject MakeAsset(GameObject asset)
        {
            scene.RemoveAll(Tree(asset).ToList().Contains);
            assets[asset.name] = asset;
            return asset;
        }

        public static void LoadLevel(string name)
        {
            foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToList()) Kill(g);
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            Print("Scene: " + name);
            scenes[name]();
        }

        // Invokes the PointerClick entries of the EventTrigger on the scene's object of that name.
        public static bool Click(string name)
        {
            GameObject target = scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var trigger = target == null ? null : target.GetComponent<EventSystems.EventTrigger>();
            if (trigger == null) return false;
            foreach (var entry in trigger.triggers.Where(e => e.eventID == EventSystems.EventTriggerType.PointerClick).ToList())
                Guard(() => entry.callback.Invoke(new EventSystems.BaseEventData()));
            return true;
        }

        /// <summary>
        /// Each frame runs exactly one fixed step before Update, whatever the time. It then resumes
        /// coroutines, runs due destroys and loads any requested level last, so the new scene
        /// starts next frame.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Phase("FixedUpdate");
            Physics();
            Resume(true);
            Phase("Update");
            Resume(false);
            foreach (var due in destroys.Where(d => d.Value <= Time.time + 0.001f).ToList())
            {
                destroys.Remove(due);
                Kill(due.Key);
            }
            if (nextLevel != null)
            {
                string level = nextLevel;
                nextLevel = null;
                LoadLevel(level);
            }
        }

        static void Phase(string callback)
        {
            foreach (GameObject g in scene.ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.enabled || b.destroyed || !g.activeInHierarchy) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, Method(b.GetType(), "Start"), null);
                    }
                    if (b.enabled && !b.destroyed) Call(b, Method(b.GetType(), callback), null);
                }
        }

        /// <summary>
        /// Motion here is velocity times the step, with no gravity, mass or push-back. Every pair
        /// of enabled colliders on different objects is tested, with or without a Rigidbody2D, and
        /// only Enter messages are sent, never Stay or Exit, unlike Unity.
        /// </summary>
        static void Physics()
        {
            var active = scene.Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject g in active)
            {
                var body = g.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                g.transform.position += (Vector3)body.velocity * Time.fixedDeltaTime;
                g.transform.Rotate(Vector3.forward, body.angularVelocity * Time.fixedDeltaTime);
            }
            var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Touch(colliders[i], colliders[j]))
                        touching.Add(Tuple.Create(colliders[i], colliders[j]));
            var began = touching.Where(t => !contacts.Contains(t)).ToList();
            contacts = touching;
            foreach (var pair in began)
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    Send(new[] { pair.Item1.gameObject }, "OnTriggerEnter2D", pair.Item2, SendMessageOptions.DontRequireReceiver);
                    Send(new[] { pair.Item2.gameObject }, "OnTriggerEnter2D", pair.Item1, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Send(new[] { pair.Item1.gameObject }, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item2.gameObject }, SendMessageOptions.DontRequireReceiver);
                    Send(new[] { pair.Item2.gameObject }, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item1.gameObject }, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Only circle–circle and circle–edge pairs can touch here; two edge colliders never report
        /// a contact.
        /// </summary>
        static bool Touch(Collider2D a, Collider2D b)
        {
            var circle = a as CircleCollider2D ?? b as CircleCollider2D;
            Collider2D other = circle == a ? b : a;
            if (circle == null) return false;
            Vector3 centre = circle.transform.position;
            if (other is CircleCollider2D)
                return (centre - other.transform.position).magnitude <= circle.radius + ((CircleCollider2D)other).radius;
            Vector2[] points = ((EdgeCollider2D)other).points;
            for (int i = 0; i + 1 < points.Length; i++)
            {
                Vector3 p = other.transform.position + other.transform.rotation * points[i];
                Vector3 d = other.transform.rotation * ((Vector3)points[i + 1] - points[i]);
                float t = Mathf.Clamp01(Vector3.Dot(centre - p, d) / Mathf.Max(Vector3.Dot(d, d), 1e-6f));
                if ((p + d * t - centre).magnitude <= circle.radius) return true;
            }
            return false;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.ShallowCopy();
            map[original] = copy;
            copy.components = new List<Component>();
            foreach (Component c in original.components)
            {
                var component = (Component)c.ShallowCopy();
                if (component is MonoBehaviour) ((MonoBehaviour)component).started = false;
                map[c] = copy.Attach(component);
            }
            copy.transform = (Transform)map[original.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            if (parent != null) parent.children.Add(copy.transform);
            scene.Add(copy);
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Kill(Object obj)
        {
            if (obj == null) return;
            var g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) Call(b, Method(b.GetType(), "OnDestroy"), null);
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                scene.Remove(g);
            }
            else if (!(obj is Transform))
            {
                if (obj is MonoBehaviour) Call((MonoBehaviour)obj, Method(obj.GetType(), "OnDestroy"), null);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        // The receiver of a message: the most derived class's own method first, private included.
        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[key] = found;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, object value)
        {
            object result = null;
            if (method != null)
                Guard(() => result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }));
            return result;
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets.ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo method = Method(b.GetType(), name);
                    if (method == null) continue;
                    received = true;
                    var routine = Call(b, method, value) as IEnumerator;
                    if (routine != null) StartCoroutine(b, routine);
                }
            // A missing receiver only prints a line here, where Unity logs an error.
            if (!received && options == SendMessageOptions.RequireReceiver)
                Print(string.Format("SendMessage {0} has no receiver!", name));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner, done = routine == null };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            Guard(() => c.done = !c.routine.MoveNext());
            if (c.done) return;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
        }

        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || c.owner.gameObject == null) c.done = true;
                if (c.done || (c.wait is WaitForFixedUpdate) != fixedStep) continue;
                if (c.wait is WaitForSeconds && Time.time < c.until - 0.001f) continue;
                if (c.wait is Coroutine && !((Coroutine)c.wait).done) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // An exception in a script is logged, and the frame goes on.
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Print(string.Format("Exception: {0}: {1}", e.GetType().Name, e.Message));
            }
        }
    }
}
