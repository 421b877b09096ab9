// Stand-in for the Unity engine: objects, components, the transform hierarchy, messages and
// coroutines, run by the frame loop in Host.cs.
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
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, while Unity's ToString adds the object's type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Destroyed at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (Alive(obj))
                Host.destroyQueue.Add((obj, Time.time + t));
        }

        /// <summary>The live, active objects of that type in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.components.OfType<T>().Where(c => c && !(c as Component).gameObject.asset && (c as Component).gameObject.activeInHierarchy).ToArray();

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Host.Clone(source);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy as Transform ?? (copy as GameObject)?.transform ?? (copy as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
        /// defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Host.Attach(this, transform = new Transform());
            Host.gameObjects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
                Host.Sync(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            if (type == typeof(RectTransform))
            {
                var rect = new RectTransform();
                transform.CopyTo(rect);
                components.Remove(transform);
                Host.components.Remove(transform);
                Host.Attach(this, transform = rect);
                return rect;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            if (type.Assembly != typeof(Object).Assembly)
                Host.Deserialize(component, 0);
            Host.Attach(this, component);
            if (component is MonoBehaviour b)
                Host.Sync(b);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object first, then its children depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, found, includeInactive);
        }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name) =>
            Host.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// In this stub, a tag that is not defined just matches nothing and gives an empty array,
        /// while Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.gameObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Calls the named method, public or private, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                    received |= Host.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour b)
                    Host.Sync(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.coroutines)
                if (c.owner == (object)this)
                    c.done = true;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.gameObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int waitFrame;
        internal bool done;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Host.frame <= waitFrame)
                return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-4f;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        /// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested.</summary>
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (done)
                    return;
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                waitFrame = Host.frame;
                if (wait is WaitForSeconds w)
                    resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TextAreaAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded, unlike Unity, whose attribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is discarded, unlike Unity, whose attribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type) =>
            Application.RaiseLog(message == null ? "Null" : message.ToString(), type);

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);
        /// <summary>
        /// Draws nothing, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
