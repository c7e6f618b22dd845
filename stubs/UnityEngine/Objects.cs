// Stand-in for the Unity engine: objects, components, the behaviour lifecycle and coroutines.
// No engine runs here; this does the engine's part that the game's scripts call, and no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped, and because AllowMultiple is not set only one Header fits a
    /// field, whereas Unity's HeaderAttribute allows several on one field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
        /// <summary>
        /// The delay is ignored: the object is only queued and goes at the end of the current frame
        /// or at the next scene load, while Unity waits delay seconds first. A Transform is also
        /// removed this way, which Unity refuses with an error.
        /// </summary>
        public static void Destroy(Object o, float delay = 0) { Engine.Destroy(o); }
        public static void DontDestroyOnLoad(Object o) { Engine.GameObjectOf(o).kept = true; }

        public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, kept, awake;
        [NonSerialized] public Transform transform;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (destroyed) throw new MissingReferenceException("The GameObject " + name + " has been destroyed but you are still trying to access it.");
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (transform.GetType() == type) return transform;
                var rt = (Transform)Activator.CreateInstance(type);
                rt.Adopt(transform);
                components[components.IndexOf(transform)] = rt;
                rt.gameObject = this;
                transform = rt;
                return rt;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Added(mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.active) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, list, includeInactive);
        }

        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(mb.GetType(), method);
                if (m == null) continue;
                received = true;
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path such as "Parent/Child" and walks
        /// the hierarchy to find it.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
        public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, null, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Starts even when the object is inactive; Unity logs an error and runs nothing when a
        /// coroutine is started on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
        public void Invoke(string method, float delay) { StartCoroutine(Engine.Delayed(this, method, delay)); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>The engine's frame loop, object registry and scene loading.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int sceneToLoad = -1;
        public static int frameCount;

        /// <summary>Builds the objects of a scene; set by the host (the start).</summary>
        public static Action<int> SceneBuilder;
        public static bool QuitRequested;

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result = null;
            Guard(name + " on " + mb.name, () => result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }));
            if (result is IEnumerator e) mb.StartCoroutine(e);
        }

        internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return go; continue; }
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.components.OfType<MonoBehaviour>().ToArray(); }

        internal static void Added(MonoBehaviour mb)
        {
            if (loading || !mb.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (loading) return;
            foreach (var g in Tree(go).ToArray())
                if (g.activeInHierarchy) foreach (var mb in Behaviours(g)) Wake(mb);
        }

        /// <summary>Takes a built object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in Tree(go)) objects.Remove(g);
            return go;
        }

        /// <summary>Runs an [ExecuteInEditMode] message on every behaviour of a tree while not playing.</summary>
        public static void EditorCall(GameObject go, string method)
        {
            Application.isPlaying = false;
            try
            {
                foreach (var g in Tree(go).ToArray())
                    foreach (var mb in Behaviours(g))
                        if (mb.GetType().IsDefined(typeof(ExecuteInEditMode), true)) Call(mb, method);
            }
            finally { Application.isPlaying = true; }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var g in Tree(go).ToArray())
            {
                if (g != go && !g.active) continue;
                foreach (var mb in Behaviours(g))
                {
                    if (nowActive) { if (!loading) Wake(mb); }
                    else
                    {
                        mb.StopAllCoroutines();
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    foreach (var g in Tree(go).Reverse().ToArray()) Remove(g);
                    go.transform.SetParent(null);
                }
                else if (o is Component c) { RemoveComponent(c); c.gameObject.components.Remove(c); }
                else o.destroyed = true;
            }
        }

        static void Remove(GameObject g)
        {
            foreach (var c in g.components.ToArray()) RemoveComponent(c);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Builds scene <paramref name="index"/> with the registered builder and wakes its objects.</summary>
        public static void LoadScene(int index)
        {
            FlushDestroyed();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept) Destroy(go);
            FlushDestroyed();
            var before = new HashSet<GameObject>(objects);
            loading = true;
            try { SceneBuilder?.Invoke(index); }
            finally { loading = false; }
            foreach (var go in objects.ToArray())
                if (!before.Contains(go) && go.activeInHierarchy)
                    foreach (var mb in Behaviours(go)) Wake(mb);
            FlushDestroyed();
            if (frameCount > 0)
                foreach (var go in objects.ToArray())
                    if (go.activeInHierarchy) foreach (var mb in Behaviours(go)) Call(mb, "OnLevelWasLoaded", index);
        }

        internal static void RequestLoad(int index) { sceneToLoad = index; }

        static readonly List<Action> later = new List<Action>();
        /// <summary>Runs an action at the start of the next frame, as a service's answer that arrives later.</summary>
        public static void Later(Action action) { later.Add(action); }

        /// <summary>Makes a call from outside the frame loop (a click, a push, a service's answer); what it throws is logged and play goes on.</summary>
        public static void Guard(string what, Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogError(what + ": " + (e is TargetInvocationException t ? t.InnerException : e)); }
        }

        /// <summary>Runs one frame of <paramref name="dt"/> seconds, in the engine's order.</summary>
        public static void Frame(float dt)
        {
            if (sceneToLoad >= 0) { int s = sceneToLoad; sceneToLoad = -1; LoadScene(s); }
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledDeltaTime = dt;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            frameCount++;
            var due = later.ToArray();
            later.Clear();
            foreach (var a in due) Guard("callback", a);

            RunStarts();
            // FixedUpdate runs exactly once per frame with the frame's own time step; Unity runs
            // it on a fixed time step, which can mean zero or several calls in one frame.
            ForEachActive("FixedUpdate");
            Physics.Step();
            RunStarts();
            ForEachActive("Update");
            Resume(false);
            ForEachActive("LateUpdate");
            Resume(true);
            FlushDestroyed();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var mb in Behaviours(go))
                        if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
        }

        static void ForEachActive(string method)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var mb in Behaviours(go))
                        if (mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, method);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var go in objects.ToArray())
                foreach (var mb in Behaviours(go))
                    foreach (var co in mb.coroutines.ToArray())
                    {
                        if (co.done) continue;
                        bool ready = co.waiting is WaitForEndOfFrame ? endOfFrame
                            : !endOfFrame && (co.waiting is WaitForSeconds ? Time.time >= co.resumeAt
                            : co.waiting is Coroutine inner ? inner.done
                            : co.waiting is CustomYieldInstruction cy ? !cy.keepWaiting
                            : co.waiting is AsyncOperation op ? op.isDone : true);
                        if (ready) Step(co);
                    }
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError("coroutine on " + co.owner.name + ": " + e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; co.owner.coroutines.Remove(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        internal static IEnumerator Delayed(MonoBehaviour mb, string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            Call(mb, method);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) { Engine.RequestLoad(index); }
    }
}
