// Stand-in for the game engine's components: Component, Behaviour, MonoBehaviour (messages and coroutines),
// Transform and RectTransform, and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();
        internal GameObject gameObjectValue;
        internal bool awoken;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return gameObjectValue.CompareTag(tag); }

        internal virtual bool Enabled { get { return true; } }

        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            if (Enabled && gameObjectValue.activeInHierarchy) Messages.Send(this, "OnEnable");
        }

        internal virtual void Deactivate()
        {
            if (awoken && Enabled) Messages.Send(this, "OnDisable");
        }

        internal virtual void Dispose()
        {
            if (destroyed) return;
            if (awoken) Messages.Send(this, "OnDestroy");
            MarkDestroyed();
            all.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        internal override bool Enabled { get { return enabledValue; } }

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!awoken || !gameObjectValue.activeInHierarchy) return;
                Messages.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObjectValue.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Send(this, methodName, value) as IEnumerator;
            return routine == null ? null : StartCoroutine(routine);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObjectValue.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time) { Host.ScheduleInvoke(this, methodName, Time.time + time); }

        internal override void Deactivate()
        {
            base.Deactivate();
            StopAllCoroutines();
        }

        internal override void Dispose()
        {
            StopAllCoroutines();
            Host.CancelInvokes(this);
            base.Dispose();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits while keepWaiting is true; as an IEnumerator it runs like a nested routine.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int yieldFrame;
        float resumeAt;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            stack.Push(root);
            Host.coroutines.Add(this);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            Host.coroutines.Remove(this);
        }

        internal bool Ready
        {
            get { return !done && Time.frameCount > yieldFrame && Time.time >= resumeAt && (waitFor == null || waitFor.done); }
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            waitFor = null;
            resumeAt = 0f;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.done) continue;
                yieldFrame = Time.frameCount;
                if (current is Coroutine c) waitFor = c;
                else if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScaleValue : Scale(parentValue.lossyScale, localScaleValue); }
        }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Scale(Inverse(lossyScale), Quaternion.Inverse(rotation) * (point - position));
        }

        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static Vector3 Inverse(Vector3 v)
        {
            return new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);
        }

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException in this stub, while
        /// Unity throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentValue) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parentValue == null ? scale : Scale(scale, Inverse(parentValue.lossyScale));
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) gameObject.Wake();
            else if (was && !now) gameObject.Sleep();
        }

        /// <summary>Moves this object under parent, keeping its local values and firing nothing.</summary>
        internal void AttachTo(Transform parent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            else GameObject.Roots.Remove(gameObject);
            parentValue = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed) GameObject.Roots.Add(gameObject);
        }

        internal void CopyLocal(Transform from)
        {
            localPositionValue = from.localPositionValue;
            localRotationValue = from.localRotationValue;
            localScaleValue = from.localScaleValue;
            if (this is RectTransform rect && from is RectTransform source)
            {
                rect.sizeDelta = source.sizeDelta;
                rect.anchoredPosition = source.anchoredPosition;
            }
        }

        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            parentValue = old.parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var child in children) child.parentValue = this;
            old.children.Clear();
            all.Remove(old);
            all.Add(this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        internal bool PathIs(string path)
        {
            var parts = path.Trim('/').Split('/');
            Transform t = this;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentValue)
                if (t == null || t.name != parts[i]) return false;
            return !path.StartsWith("/") || t == null;
        }

        public void SetAsLastSibling()
        {
            // A root transform stays where it is in this stub, while Unity moves it to the end of
            // its scene's root order.
            if (parentValue == null) return;
            parentValue.children.Remove(this);
            parentValue.children.Add(this);
        }

        /// <summary>
        /// Enumerates a copy of the child list taken when the loop starts, so children moved or
        /// added during the loop do not change what is visited; Unity's enumerator reads the live
        /// child list by index at each step.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields in this stub and feed neither position nor layout, unlike Unity,
        /// where setting anchoredPosition moves localPosition and sizeDelta resizes the rect.
        /// </summary>
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>Finds and calls a script's message by name: the most-derived declaration wins, private ones too.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethod).ToArray();
                if (methods.Length == 0) continue;
                found = methods.FirstOrDefault(m => argType != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argType))
                    ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name, null) != null; }

        /// <summary>Calls the message; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Send(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name, arg == null ? null : arg.GetType());
            if (m == null) return null;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (name == "Start" && result is IEnumerator routine && c is MonoBehaviour mb) return mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
