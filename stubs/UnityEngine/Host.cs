// Stand-in for the Unity engine: the frame loop that the host steps, with time, input and scene
// loading. The host builds a scene's objects in SceneManager.sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's entry point: the host runs frames, presses keys and lists the build's scenes.
    /// </summary>
    public static class Host
    {
        public const float frameTime = 0.02f;
        /// <summary>The scenes of the build, by index, for loads by build index.</summary>
        public static List<string> buildScenes = new List<string>();

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<SceneLoad> loads = new List<SceneLoad>();
        static readonly List<GameObject> assets = new List<GameObject>();
        internal static int frame;
        static int deferring;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs count frames of frameTime seconds each.</summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Step();
        }

        public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / frameTime - 1e-3));

        /// <summary>The key is down, and held, during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
            Input.held.Add(key);
        }

        /// <summary>Destroys every object and starts time, input and scenes afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
                DestroyNow(go);
            foreach (GameObject go in assets.ToArray())
                DestroyNow(go);
            gameObjects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear(); assets.Clear();
            Input.down.Clear(); Input.held.Clear();
            Input.mousePosition = Vector3.zero;
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            fixedTime = scaledTime = 0;
            SceneManager.active = new Scene();
            SceneManager.ClearHandlers();
            GUI.labels.Clear();
        }

        /// <summary>An object outside every scene, as a prefab is: it gets no messages and only its copies play.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { asset = true };
            gameObjects.Remove(go);
            assets.Add(go);
            return go;
        }

        static double fixedTime, scaledTime;

        static void Step()
        {
            frame++;
            foreach (MonoBehaviour b in Playing())
                if (!b.started && b.onEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            double end = scaledTime + frameTime * Time.timeScale;
            Time.unscaledTime += frameTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime + Time.fixedDeltaTime <= end + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                Each("FixedUpdate");
                foreach (Component c in Live())
                    if (c is Rigidbody2D body2D) body2D.Move();
                    else if (c is Rigidbody body) body.Move();
            }
            Time.deltaTime = (float)(end - scaledTime);
            Time.time = (float)(scaledTime = end);
            Each("Update");
            foreach (var invoke in invokes.ToArray())
                if (invoke.at <= Time.time + 1e-4f)
                {
                    invokes.Remove(invoke);
                    if (invoke.owner)
                        Call(invoke.owner, invoke.method);
                }
            Resume(false);
            Each("LateUpdate");
            GUI.labels.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Each("OnGUI");
            foreach (Component c in Live())
                if (c is UI.Graphic g && g.gameObject.activeInHierarchy) g.Rebuild();
            Resume(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time + 1e-4f)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.target);
                }
            foreach (SceneLoad load in loads.ToArray())
                load.Advance();
            Input.down.Clear();
            // Held keys are cleared along with pressed ones, so a key given to Press reads as held
            // for one frame only, while Unity's GetKey stays true for as long as the key is
            // physically held down.
            Input.held.Clear();
        }

        static IEnumerable<Component> Live() => components.ToArray().Where(c => !c.destroyed && !c.gameObject.asset);

        static IEnumerable<MonoBehaviour> Playing() => Live().OfType<MonoBehaviour>();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Playing())
                if (b.onEnabled && b.started && !b.destroyed)
                    Call(b, message);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
                else if (c.Ready(endOfFrame))
                    Run(() => c.Step());
            }
        }

        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        /// <summary>Calls a message on a script as the engine does, logging what it throws.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null)
                return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            Run(() => method.Invoke(b, args));
            return true;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
        }

        /// <summary>Brings a script's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void Sync(MonoBehaviour b)
        {
            if (deferring > 0 || b.destroyed || b.gameObject == null || b.gameObject.asset)
                return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (live && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!live && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        /// <summary>Builds objects as a scene holds them: Awake and OnEnable follow once all exist.</summary>
        internal static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            foreach (MonoBehaviour b in Playing().ToArray())
                Sync(b);
        }

        /// <summary>
        /// Fills what a scene's data would: serialized fields left null become an empty string, array
        /// or list, or a new instance of their [Serializable] class.
        /// </summary>
        internal static void Deserialize(object target, int depth)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(target) != null)
                    continue;
                Type t = f.FieldType;
                if (t == typeof(string))
                    f.SetValue(target, "");
                else if (t.IsSZArray)
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(t));
                else if (depth < 7 && t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    Deserialize(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = Copy(source, null, map);
                foreach (Component c in map.Values.OfType<Component>())
                    foreach (FieldInfo f in Fields(c.GetType()))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out object mapped))
                            f.SetValue(c, mapped);
            });
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
            map[source] = go;
            if (source.transform is RectTransform rect)
                ((RectTransform)go.AddComponent(typeof(RectTransform))).sizeDelta = rect.sizeDelta;
            go.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
            go.transform.localRotation = parent == null ? source.transform.rotation : source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            if (parent != null)
                go.transform.SetParent(parent);
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed).ToArray())
            {
                Component made = go.GetComponent(c.GetType()) ?? go.AddComponent(c.GetType());
                foreach (FieldInfo f in Fields(c.GetType()))
                    f.SetValue(made, f.GetValue(c));
                if (c is Behaviour b)
                    ((Behaviour)made).enabled = b.enabled;
                map[c] = made;
            }
            foreach (Transform child in source.transform.children.ToArray())
                Copy(child.gameObject, go.transform, map);
            go.SetActive(source.activeSelf);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static void DestroyNow(Object target)
        {
            if (target == null)
                return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                gameObjects.Remove(go);
                assets.Remove(go);
            }
            else if (target is Transform t)
                DestroyNow(t.gameObject);
            else
                DestroyComponent((Component)target);
        }

        static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour b && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            if (component is MonoBehaviour d && d.awoken)
                Call(d, "OnDestroy");
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            components.Remove(component);
        }

        internal static void LoadNow(Scene scene)
        {
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            SceneManager.active = scene;
            Build(() => SceneManager.RaiseLoaded(scene));
        }
    }

    internal class SceneLoad : AsyncOperation
    {
        internal Scene scene;
        internal bool async;

        internal void Advance()
        {
            if (async && progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.3f);
                return;
            }
            Host.loads.Remove(this);
            Host.LoadNow(scene);
            progress = 1;
            isDone = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Host.frameTime;
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only three keys exist, with the same numbers Unity gives them, while Unity's KeyCode lists
    /// every key.
    /// </summary>
    public enum KeyCode { None, Return = 13, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        /// <summary>Pixels from the bottom left; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Handlers always see Single because the mode passed to LoadSceneAsync is dropped, while
        /// Unity passes the mode the load asked for.
        /// </summary>
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearHandlers() => sceneLoaded = null;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// A name missing from buildScenes gets build index -1 and still loads here, while Unity
        /// logs an error and loads nothing.
        /// </summary>
        static Scene Named(string name) => new Scene { name = name, buildIndex = Host.buildScenes.IndexOf(name) };

        static AsyncOperation Queue(Scene scene, bool async)
        {
            var load = new SceneLoad { scene = scene, async = async };
            Host.loads.Add(load);
            return load;
        }

        /// <summary>The load completes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Queue(Named(sceneName), false);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(Host.buildScenes[sceneBuildIndex]);

        /// <summary>The load makes progress over the next frames and ends on a later one.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Named(sceneName), true);
    }
}
