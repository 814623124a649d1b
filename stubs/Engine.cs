// Stand-in for the Unity 4 engine (not Unity itself): game objects, components, script messages,
// Invoke, coroutines and scene loading, stepped one frame at a time by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            // Only GameObjects can be copied here; Unity's Instantiate also takes a component,
            // which this cast rejects with InvalidCastException.
            GameObject copy = ((GameObject)original).Clone();
            copy.name += "(Clone)";
            Engine.roots.Add(copy);
            Engine.Refresh(copy);
            return copy;
        }
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            // Passing a component throws InvalidCastException here, where Unity would remove just
            // that component.
            if (obj != null) Engine.timers.Add(new Engine.Timer { due = Time.time + t, dead = (GameObject)obj });
        }
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).keep = true; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, keep, prefab, wasVisible;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !destroyed && (transform.parentT != null ? transform.parentT.gameObject.InScene : !prefab); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            wasVisible = false;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public void BroadcastMessage(string method)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Send(method);
            foreach (Transform child in transform.children.ToList()) child.gameObject.BroadcastMessage(method);
        }

        /// <summary>
        /// Matches the exact name only; Unity's GameObject.Find also takes a path such as "A/B".
        /// </summary>
        public static GameObject Find(string name) { return Engine.Objects().FirstOrDefault(g => g.name == name); }

        internal GameObject Clone()
        {
            GameObject g = (GameObject)MemberwiseClone();
            g.prefab = g.wasVisible = g.keep = false;
            // Components are shallow copies, so their fields, lists included, still refer to the
            // original's objects and children, whereas Unity points references inside the copied
            // hierarchy at the copy and copies serialized lists.
            g.components = components.Select(c => c.CloneFor(g)).ToList();
            g.transform = (Transform)g.components[0];
            foreach (Transform child in transform.children)
            {
                GameObject c = child.gameObject.Clone();
                c.transform.parentT = g.transform;
                g.transform.children.Add(c.transform);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public void BroadcastMessage(string method) { gameObject.BroadcastMessage(method); }
        internal virtual Component CloneFor(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { due = Time.time + time, target = this, method = methodName });
        }
        public static void print(object message) { Debug.Log(message); }

        internal object Send(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        internal override Component CloneFor(GameObject g)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneFor(g);
            c.awoken = c.started = c.onEnabled = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        public Vector3 eulerAngles;

        /// <summary>
        /// World position is the parent's position plus a local offset: rotation (eulerAngles) and
        /// scale play no part, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? local : parentT.position + local; }
            set { local = parentT == null ? value : value - parentT.position; }
        }
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
                parentT = value;
                if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
                position = p;
                Engine.Refresh(gameObject);
            }
        }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Looks at direct children with the exact name only; Unity's FindChild also follows a
        /// path.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        internal override Component CloneFor(GameObject g)
        {
            Transform t = (Transform)base.CloneFor(g);
            t.parentT = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field here: setting it does not move the object, unlike Unity.
        /// </summary>
        public Vector3 anchoredPosition3D;
    }

    /// <summary>The host's side: registers scene builders, loads scenes and steps frames.</summary>
    public static class Engine
    {
        public const float Step = 1f / 30;
        public static string loadedLevel;
        public static Vector3 pointer;
        public static bool pointerHeld;

        internal class Timer { public float due; public MonoBehaviour target; public string method; public GameObject dead; }
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingAsync;
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building;

        public static void Register(string scene, Action build) { scenes[scene] = build; }

        /// <summary>Keeps the object out of the scene, to serve as a prefab for Instantiate.</summary>
        public static void MakePrefab(GameObject g)
        {
            roots.Remove(g);
            g.prefab = true;
        }

        /// <summary>Every active object of the scene, parents before children.</summary>
        public static IEnumerable<GameObject> Objects() { return roots.ToList().SelectMany(Tree); }
        static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (!g.active || g.destroyed) return Enumerable.Empty<GameObject>();
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>Destroys the whole scene, kept objects too, and sets time, input and services back.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            timers.Clear();
            coroutines.Clear();
            pendingLevel = null;
            pendingAsync = null;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            pointerHeld = false;
            Input.NextFrame();
            Input.NextFrame();
            PlayGameServices.signedIn = TwitterCombo.loggedIn = false;
            PlayGameServices.scores.Clear();
            ChartboostSDK.Chartboost.cached.Clear();
            AdColony.zones = null;
        }

        public static void Load(string scene)
        {
            pendingLevel = null;
            pendingAsync = null;
            foreach (GameObject g in roots.ToList()) if (!g.keep) DestroyNow(g);
            coroutines.RemoveAll(c => c.Key == null);
            loadedLevel = scene;
            building = true;
            scenes[scene]();
            building = false;
            foreach (GameObject g in roots.ToList()) Refresh(g);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            List<GameObject> all = Objects().ToList();
            foreach (Rigidbody rb in all.Select(g => g.rigidbody).Where(rb => rb != null)) rb.Move(Time.deltaTime);

            List<MonoBehaviour> behaviours = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (!Live(b)) continue;
                b.started = true;
                IEnumerator routine = b.Send("Start") as IEnumerator;
                if (routine != null && routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(b, routine));
            }
            foreach (MonoBehaviour b in behaviours) if (b.started && Live(b)) b.Send("Update");

            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToList())
            {
                AsyncOperation wait = c.Value.Current as AsyncOperation;
                // Only an AsyncOperation holds a coroutine back; any other yielded value,
                // WaitForSeconds too, resumes it next frame, and it stops only when its behaviour
                // is destroyed, not when its object is deactivated as in Unity.
                if (c.Key == null || (wait == null || wait.isDone) && !c.Value.MoveNext()) coroutines.Remove(c);
            }

            foreach (Timer t in timers.Where(t => t.dead == null && t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                if (t.target != null) t.target.Send(t.method);
            }

            Camera cam = Camera.main;
            // OnBecameInvisible comes from a Rigidbody object's position leaving the main camera's
            // screen, not from a Renderer as in Unity.
            foreach (GameObject g in Objects().Where(g => g.rigidbody != null).ToList())
            {
                bool visible = cam != null && cam.Sees(g.transform.position);
                if (g.wasVisible && !visible)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Send("OnBecameInvisible");
                g.wasVisible = visible && g.active;
            }

            foreach (Timer t in timers.Where(t => t.dead != null && t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                DestroyNow(t.dead);
            }

            if (pendingAsync != null && !pendingAsync.isDone)
            {
                pendingAsync.progress = Math.Min(1, pendingAsync.progress + 0.25f);
                if (pendingAsync.progress >= 1) { pendingAsync.isDone = true; pendingLevel = pendingAsync.level; }
            }
            if (pendingLevel != null) Load(pendingLevel);
        }

        static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy; }

        /// <summary>Runs Awake and OnEnable on what became active, OnDisable on what stopped being.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building || !g.InScene) return;
            Walk(g, g.transform.parentT == null || g.transform.parentT.gameObject.activeInHierarchy);
        }
        static void Walk(GameObject g, bool parentActive)
        {
            bool on = parentActive && g.active && !g.destroyed;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !mb.awoken) { mb.awoken = true; mb.Send("Awake"); }
                if (on && !mb.onEnabled && mb.enabled) { mb.onEnabled = true; mb.Send("OnEnable"); }
                else if (!on && mb.onEnabled) { mb.onEnabled = false; mb.Send("OnDisable"); }
            }
            foreach (Transform child in g.transform.children.ToList()) Walk(child.gameObject, on);
        }

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            Walk(g, false);
            MarkDestroyed(g);
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            else roots.Remove(g);
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
        }
    }
}
