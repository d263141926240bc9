// Stand-in for the Unity engine (not the real engine): plain state that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string mName = "";

        public virtual string name { get => mName; set => mName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null) return b.destroyed;
            if (b is null) return a.destroyed;
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is null ? destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (parent is null) return Instantiate(original);
            return (T)Cloner.Instantiate(original, parent);
        }
        public static void Destroy(Object obj) => Scene.ScheduleDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Scene.ScheduleDestroy(obj, t);
        // There are no scene loads, so every object already stays.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal Transform mTransform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool mActive = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Scene.roots.Add(this); }
        // Not attached anywhere: for assets loaded by Resources and for Instantiate's copies.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            mTransform = new Transform();
            Attach(mTransform);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws when a tag is set that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => mTransform;
        public bool activeSelf => mActive;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = mTransform; t != null; t = t.mParent) if (!t.mGameObject.mActive) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool before = activeInHierarchy;
            mActive = value;
            Scene.ActiveChanged(this, before);
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            components.Add(c);
            if (!isAsset) Scene.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: not a component type: " + type);
            if (type == typeof(Transform)) return mTransform;
            if (type == typeof(RectTransform)) return mTransform as RectTransform ?? ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!isAsset && activeInHierarchy && c is MonoBehaviour mb) Scene.Activate(mb);
            return c;
        }

        // Swaps the Transform for a RectTransform, keeping parent, children and local values.
        internal RectTransform ReplaceTransform()
        {
            var old = mTransform;
            var rt = new RectTransform();
            rt.CopyLocal(old);
            rt.mParent = old.mParent;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.mParent = rt;
            if (old.mParent != null) old.mParent.children[old.mParent.children.IndexOf(old)] = rt;
            rt.mGameObject = this;
            components[components.IndexOf(old)] = rt;
            if (!isAsset) { int i = Scene.components.IndexOf(old); if (i >= 0) Scene.components[i] = rt; }
            mTransform = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // The first active object with that name; "a/b/c": the first active "a" whose Find("b/c") is active.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            if (rootOnly) name = name.Substring(1);
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash), rest = slash < 0 ? null : name.Substring(slash + 1);
            foreach (var root in Scene.roots.ToArray())
            {
                var found = FindIn(root, first, rest, rootOnly);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string first, string rest, bool rootOnly)
        {
            if (!go.mActive || go.destroyed) return null;
            if (go.name == first)
            {
                if (rest == null) return go;
                var t = go.transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (rootOnly) return null;
            foreach (var ch in go.transform.children.ToArray())
            {
                var found = FindIn(ch.mGameObject, first, rest, false);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.mTransform;
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public override string name { get => mGameObject?.name; set => mGameObject.name = value; }
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set { if (mEnabled == value) return; mEnabled = value; if (this is MonoBehaviour mb) Scene.EnabledChanged(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;
        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal long waitFrame;       // resumes only in a later frame than this
        internal double waitUntil;     // scaled time for WaitForSeconds
        internal Coroutine waitFor;    // a yielded Coroutine
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static float mDeltaTime;
        internal static double mTime;
        internal static bool inFixedUpdate;
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : mDeltaTime;
        public static float time => (float)mTime;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { mDeltaTime = 0; mTime = 0; inFixedUpdate = false; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> pendingButtons = new HashSet<int>(), buttons = new HashSet<int>();
        internal static Touch[] currentTouches = new Touch[0];
        // A key the host pressed is down, and held, during one frame.
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static int touchCount => currentTouches.Length;
        public static Touch[] touches => (Touch[])currentTouches.Clone();
        public static Touch GetTouch(int index) => currentTouches[index];
        internal static void Reset() { pendingKeys.Clear(); keys.Clear(); pendingButtons.Clear(); buttons.Clear(); currentTouches = new Touch[0]; }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from the PERSISTENT_DATA_PATH environment variable, or else a
                // fixed folder under the system temp path. Unity instead picks a per-platform
                // folder named after the company and product.
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-standin-data") : p;
            }
        }
    }
}
