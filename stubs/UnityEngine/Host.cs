// Stand-in for the Unity engine (not the real engine): the scene's bookkeeping (messages, coroutines, destroys) and EngineLoop, the host's way to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // The host's entry points: not a Unity type.
    public static class EngineLoop
    {
        static double fixedAccumulator;

        // One frame of dt seconds (scaled by Time.timeScale).
        public static void Frame(float dt)
        {
            Scene.frame++;
            Input.keys.Clear(); Input.keys.UnionWith(Input.pendingKeys); Input.pendingKeys.Clear();
            Input.buttons.Clear(); Input.buttons.UnionWith(Input.pendingButtons); Input.pendingButtons.Clear();
            float scaled = dt * Time.timeScale;
            Scene.RunPendingStarts();
            fixedAccumulator += scaled;
            // This stub has no cap like Unity's Time.maximumDeltaTime. For example, Frame(1) with
            // fixedDeltaTime 0.02 runs 50 FixedUpdate passes here, while Unity stops after about a
            // third of a second's worth and drops the rest.
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Scene.RunPendingStarts();
                // Time.time here still reads the value from before this frame's advance, because
                // mTime only moves on after this loop. In FixedUpdate, Unity gives Time.fixedTime
                // instead.
                Time.inFixedUpdate = true;
                try { Scene.Broadcast("FixedUpdate"); } finally { Time.inFixedUpdate = false; }
            }
            Time.mDeltaTime = scaled;
            Time.mTime += scaled;
            Scene.RunPendingStarts();
            Scene.Broadcast("Update");
            Scene.RunCoroutines();
            DG.Tweening.DOTween.Advance(scaled);
            Scene.Broadcast("LateUpdate");
            foreach (var c in Scene.components.ToArray())
                if (c is AudioSource a && !a.destroyed && a.gameObject.activeInHierarchy) a.Advance(scaled);
            Scene.RunDestroys();
            Input.keys.Clear(); Input.buttons.Clear();
        }

        // Empties the scene at once (no messages) and resets every engine-wide state.
        public static void Reset()
        {
            foreach (var root in Scene.roots.ToArray()) Scene.MarkDestroyed(root);
            foreach (var c in Scene.components) c.destroyed = true;
            Scene.Clear();
            fixedAccumulator = 0;
            DG.Tweening.DOTween.Clear();
            Input.Reset();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Time.Reset();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            EventSystem.current = null;
        }

        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
        public static void PressMouse(int button) => Input.pendingButtons.Add(button);
        public static void SetTouches(params Touch[] touches) => Input.currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();

        // The host's physics reports a contact; sent to the MonoBehaviours of a, then of b.
        public static void Contact(GameObject a, GameObject b, string message)
        {
            if (a is null || b is null) throw new ArgumentNullException(a is null ? nameof(a) : nameof(b));
            switch (message)
            {
                case "OnTriggerEnter": case "OnTriggerStay": case "OnTriggerExit":
                    var ca = a.GetComponent<Collider>() ?? throw new ArgumentException(a.name + " has no Collider");
                    var cb = b.GetComponent<Collider>() ?? throw new ArgumentException(b.name + " has no Collider");
                    Scene.SendToObject(a, message, cb, typeof(Collider));
                    Scene.SendToObject(b, message, ca, typeof(Collider));
                    break;
                // OnCollisionStay has no case here, so it throws as an unknown message. Unity
                // sends OnCollisionStay every physics step while the contact lasts.
                case "OnCollisionEnter": case "OnCollisionExit":
                    Scene.SendToObject(a, message, new Collision(b), typeof(Collision));
                    Scene.SendToObject(b, message, new Collision(a), typeof(Collision));
                    break;
                default: throw new ArgumentException("unknown contact message: " + message);
            }
        }

        public static IReadOnlyList<GameObject> Roots => Scene.roots.ToArray();
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>(); // scene components, creation order
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        internal static long frame;

        internal static void Clear()
        {
            roots.Clear(); components.Clear(); pendingStart.Clear(); coroutines.Clear(); pendingDestroy.Clear(); frame = 0;
        }

        // ---- messages: by name through reflection, private and base-class methods included.
        static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            if (messageCache.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    var ps = mi.GetParameters();
                    if (ps.Length == 0 && found == null) found = mi;
                    else if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)) found = mi;
                }
            messageCache[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null, Type argType = null)
        {
            var m = FindMessage(mb.GetType(), message, argType);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Only Start's returned IEnumerator is run as a coroutine. Unity also runs
                // collision and trigger messages that yield as coroutines, but here their
                // enumerator is dropped without ever being stepped.
                if (message == "Start" && result is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void SendToObject(GameObject go, string message, object arg, Type argType)
        {
            if (!go || go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, arg, argType);
        }

        internal static void Broadcast(string message)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.mEnabled && mb.gameObject.activeInHierarchy)
                    Send(mb, message);
        }

        // ---- activation
        // The behaviour's object is active in hierarchy: Awake once, then OnEnable if enabled.
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.mEnabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
            StopCoroutines(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (go == null || go.isAsset || !mb.awoken) return;
            if (mb.mEnabled && !mb.enableSent && go.activeInHierarchy) { mb.enableSent = true; Send(mb, "OnEnable"); }
            else if (!mb.mEnabled && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
        }

        // Called after activeSelf or the parent changed; before = activeInHierarchy before the change.
        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.isAsset || go.destroyed) return;
            bool after = go.activeInHierarchy;
            if (!before && after) ActivateTree(go);
            else if (before && !after) DeactivateTree(go);
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Activate(mb);
            }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.mGameObject.activeInHierarchy) ActivateTree(ch.mGameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Deactivate(mb);
            foreach (var ch in go.transform.children.ToArray())
                if (ch.mGameObject.mActive) DeactivateTree(ch.mGameObject);
        }

        internal static void RunPendingStarts()
        {
            for (int round = 0; round < 100 && pendingStart.Count > 0; round++)
            {
                bool any = false;
                foreach (var mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.mEnabled || !mb.gameObject.activeInHierarchy) continue;
                    pendingStart.Remove(mb);
                    mb.started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var go = owner.gameObject;
            if (go == null || go.isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // Runs the coroutine to its next yield.
        static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.waitUntil = double.NegativeInfinity;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFrame = frame;
                if (y is WaitForSeconds w) co.waitUntil = Time.mTime + w.seconds;
                else if (y is Coroutine other) co.waitFor = other;
                return;
            }
            co.done = true;
        }

        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                var o = co.owner;
                if (o.destroyed || !o.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (frame > co.waitFrame && Time.mTime >= co.waitUntil && (co.waitFor == null || co.waitFor.done)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add((obj, t > 0 ? Time.mTime + t : double.NegativeInfinity));
        }

        internal static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = new List<Object>();
                for (int i = 0; i < pendingDestroy.Count; i++)
                    if (pendingDestroy[i].due <= Time.mTime) { due.Add(pendingDestroy[i].obj); pendingDestroy.RemoveAt(i--); }
                if (due.Count == 0) return;
                foreach (var o in due) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (!go.isAsset)
                {
                    if (go.activeInHierarchy) DeactivateTree(go);
                    SendDestroyTree(go);
                }
                if (go.destroyed) return;
                var t = go.transform;
                if (t.mParent != null) t.mParent.children.Remove(t); else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not allowed: destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && !c.gameObject.isAsset)
                {
                    Deactivate(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                    pendingStart.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void SendDestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (var ch in go.transform.children.ToArray()) SendDestroyTree(ch.mGameObject);
        }

        internal static void MarkDestroyed(GameObject root)
        {
            var dead = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            void Mark(GameObject go)
            {
                go.destroyed = true;
                foreach (var c in go.components) { c.destroyed = true; dead.Add(c); }
                foreach (var ch in go.transform.children) Mark(ch.mGameObject);
            }
            Mark(root);
            components.RemoveAll(dead.Contains);
            pendingStart.RemoveAll(dead.Contains);
            foreach (var co in coroutines) if (dead.Contains(co.owner)) co.done = true;
        }
    }
}
