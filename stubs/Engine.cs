// Stand-in for the Unity engine (UnityEngine): the object model, the lifecycle, the frame loop in game
// time, coroutines and Invoke that the game's scripts call. Unity itself is not here; Host holds the
// few members that the program playing the engine's part uses to build scenes and drive frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags;

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o is null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Casts the original to a GameObject, so passing a component throws an
            // InvalidCastException in this stub, unlike Unity, which clones the component's whole
            // GameObject and returns the matching component of the copy.
            var copy = (GameObject)((GameObject)(Object)original).CloneTree(null, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            Host.Wake(copy);
            return (T)(Object)copy;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool self = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (!was && activeInHierarchy) Host.Wake(this);
            else if (was && !value) Host.Sleep(this);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, so a path such as "A/B" finds nothing here, unlike
            // Unity, whose GameObject.Find walks the hierarchy when the name contains a slash.
            return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour b) Host.WakeBehaviour(b);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SendMessage(string methodName, object value = null)
        {
            var args = value == null ? new object[0] : new[] { value };
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Host.TryCall(b, methodName, args);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { self = self };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.SetParent(parent);
            foreach (var c in components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = c.CloneComponent();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in transform.children)
                child.gameObject.CloneTree(go.transform, map);
            if (parent == null)
                foreach (var c in map.Values.OfType<Component>())
                    Host.Remap(c, map);
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Host.Sleep(this);
            transform.SetParent(null);
            DestroyTree();
        }

        void DestroyTree()
        {
            foreach (var child in transform.children.ToList())
                child.gameObject.DestroyTree();
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed))
                Host.TryCall(b, "OnDestroy", new object[0]);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// A shallow copy of every field, private ones included, so lists and other references that
        /// are not Objects stay shared with the original; Unity's Instantiate copies only
        /// serialized fields and gives the clone its own lists and arrays.
        /// </summary>
        internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }

        internal override void DestroyNow()
        {
            destroyed = true;
            // MonoBehaviour does not override this, so destroying a behaviour on its own calls
            // neither OnDisable nor OnDestroy, and its coroutines keep running while its
            // GameObject stays active; Unity calls both and stops them.
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
        /// enabled property, which does.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Host.StartRoutine(this, (IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null), methodName);
        }

        /// <summary>Ends only the coroutines that were started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Host.routines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, at = Host.now + time });
        }

        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }

        public bool IsInvoking(string methodName) { return Host.invokes.Any(i => i.owner == this && i.methodName == methodName); }

        internal override Component CloneComponent()
        {
            var copy = (MonoBehaviour)base.CloneComponent();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, endOfFrame;
        internal long frame;
        internal double at;
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02, and each frame runs exactly one FixedUpdate, unlike Unity, where frame time
        /// varies and FixedUpdate can run zero or several times a frame.
        /// </summary>
        public static float deltaTime { get { return Host.step; } }

        public static float time { get { return (float)Host.now; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return Host.resources.TryGetValue(path, out o) ? o : null;
        }
    }

    /// <summary>
    /// What the engine does between the scripts' calls: the scene list, the resources, the frame loop.
    /// A program that plays the engine's part registers its scenes and resources here and steps frames.
    /// </summary>
    public static class Host
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double at;
        }

        /// <summary>Game time a frame lasts: Time.deltaTime.</summary>
        public const float step = 0.02f;
        const double epsilon = 1e-6;

        internal static double now;
        internal static long frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly HashSet<string> shaders = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int sceneIndex = -1, pendingScene = -1;
        static bool building;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Makes the object a prefab: out of the scene, found by Resources.Load under the path when one is given.</summary>
        public static GameObject Prefab(GameObject go, string path = null)
        {
            objects.Remove(go);
            go.asset = true;
            foreach (var t in go.Descendants()) objects.Remove(t.gameObject);
            if (path != null) resources[path] = go;
            return go;
        }

        public static void AddShader(string name) { shaders.Add(name); }

        public static void HoldKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>Forgets every object, scene, resource and timer, and sets game time to 0.</summary>
        public static void Reset()
        {
            now = frame = 0;
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            resources.Clear(); scenes.Clear(); shaders.Clear(); keys.Clear();
            sceneIndex = pendingScene = -1;
            quit = false;
        }

        /// <summary>Lets the game run that long in game time.</summary>
        public static void Run(float seconds)
        {
            for (long end = frame + (long)Math.Round(seconds / step); frame < end && !quit;) Step();
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, Invoke, coroutines, end of frame.</summary>
        public static void Step()
        {
            frame++;
            now += step;
            foreach (var b in Live())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    TryCall(b, "Start", new object[0]);
                }
            Call("FixedUpdate");
            foreach (var body in objects.ToList().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r))
                body.Integrate(step);
            // No LateUpdate call follows, so a script's LateUpdate never runs in this stub, unlike
            // Unity.
            Call("Update");
            foreach (var i in invokes.Where(i => i.at <= now + epsilon).ToList())
            {
                invokes.Remove(i);
                if (i.owner) TryCall(i.owner, i.methodName, new object[0]);
            }
            foreach (var c in routines.ToList())
                if (!c.endOfFrame && c.frame <= frame && c.at <= now + epsilon) Advance(c);
            foreach (var c in routines.ToList())
                if (c.endOfFrame) Advance(c);
            routines.RemoveAll(c => c.done);
            foreach (var o in destroyQueue.ToList()) o.DestroyNow();
            destroyQueue.Clear();
            if (pendingScene >= 0) OpenScene();
        }

        static List<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToList();
        }

        static void Call(string message)
        {
            foreach (var b in Live())
                if (b.started && b.isActiveAndEnabled) TryCall(b, message, new object[0]);
        }

        internal static void LoadScene(int buildIndex)
        {
            if (scenes.ContainsKey(buildIndex)) pendingScene = buildIndex;
            else Debug.LogError("Scene with build index " + buildIndex + " is not in the build");
        }

        static void OpenScene()
        {
            foreach (var go in SceneManager.GetActiveScene().GetRootGameObjects()) go.DestroyNow();
            routines.Clear();
            invokes.Clear();
            sceneIndex = pendingScene;
            pendingScene = -1;
            building = true;
            try { scenes[sceneIndex](); }
            finally { building = false; }
            foreach (var go in SceneManager.GetActiveScene().GetRootGameObjects()) Wake(go);
        }

        /// <summary>Awake and OnEnable for what has just become active, down the hierarchy.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour b) WakeBehaviour(b);
                else if (c is AudioSource a && a.playOnAwake) a.Play();
            }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void WakeBehaviour(MonoBehaviour b)
        {
            if (building || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                TryCall(b, "Awake", new object[0]);
            }
            if (b.enabled && !b.destroyed) TryCall(b, "OnEnable", new object[0]);
        }

        /// <summary>OnDisable for what stops being active, and its coroutines end.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                foreach (var c in routines.Where(c => c.owner == b)) c.done = true;
                if (b.enabled) TryCall(b, "OnDisable", new object[0]);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            // Only WaitForSeconds and WaitForEndOfFrame are told apart; a yielded Coroutine, null
            // or anything else resumes next frame, so yield return StartCoroutine(...) does not
            // wait for the inner coroutine to end as it does in Unity.
            var wait = c.routine.Current as WaitForSeconds;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.frame = frame + 1;
            c.at = now + (wait == null ? 0 : wait.seconds);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, parameters), out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        /// <summary>Calls the behaviour's method of that name, of any access; false when it has none.</summary>
        internal static bool TryCall(MonoBehaviour b, string name, object[] args)
        {
            var m = Method(b.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>Points a clone's references into the original tree at the clone's own objects, as Instantiate does.</summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object to;
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out to)) f.SetValue(c, to);
                    else if (f.GetValue(c) is Object[] array && array.Any(x => x is object && map.ContainsKey(x)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is object && map.TryGetValue(copy[i], out to)) copy[i] = to;
                        f.SetValue(c, copy);
                    }
                }
        }

        static IEnumerable<Transform> Descendants(this GameObject go)
        {
            return go.transform.children.SelectMany(c => new[] { c }.Concat(c.gameObject.Descendants()));
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform p)
        {
            // Keeps the local position and rotation, so the world position changes, unlike Unity's
            // SetParent(parent), which keeps the world position by default.
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>The child at that path of names, inactive ones included.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        /// <summary>Turns the object by those Euler angles about its own axes.</summary>
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>Moves the object along its own axes.</summary>
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get { return Host.sceneIndex; } }

        public GameObject[] GetRootGameObjects()
        {
            return Host.objects.Where(g => g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame the open scene's objects are destroyed and scene N is built.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene(); }
    }
}
