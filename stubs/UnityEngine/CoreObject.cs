// Stand-in for the game engine's object model: Object, GameObject and their lifecycle.
// A plain engine: no scenes, no rendering; the host steps frames through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal static readonly Dictionary<int, Object> live = new Dictionary<int, Object>();
        internal readonly int instanceID;
        internal bool destroyed;
        string objectName = "";

        public Object()
        {
            instanceID = ++nextId;
            live[instanceID] = this;
        }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceID; }

        internal static Object FindByInstanceID(int id)
        {
            Object o;
            return live.TryGetValue(id, out o) && o ? o : null;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            var o = other as Object;
            return ReferenceEquals(other, null) ? !this : (!ReferenceEquals(o, null) && this == o);
        }

        public override int GetHashCode() { return instanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal virtual void MarkDestroyed()
        {
            destroyed = true;
            live.Remove(instanceID);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj) return;
            Host.ScheduleDestroy(obj, Time.time + t);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform t) t.gameObject.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.MarkDestroyed();
        }

        /// <summary>
        /// An empty body in this stub, so the call does nothing; Unity marks the object to survive
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, position, rotation); }

        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)original.MemberwiseCloneWithId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            clone.transform.AttachTo(parent);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            clone.Wake();
            return original is Component ? map[original] : clone;
        }

        object MemberwiseCloneWithId()
        {
            var copy = (Object)MemberwiseClone();
            typeof(Object).GetField("instanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, ++nextId);
            live[copy.instanceID] = copy;
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeSelfValue = source.activeSelf;
            if (source.transform is RectTransform) go.UseRectTransform();
            go.transform.CopyLocal(source.transform);
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.AttachTo(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsToCopy(Type type)
        {
            FieldInfo[] fields;
            if (copiedFields.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fields = list.ToArray();
            copiedFields[type] = fields;
            return fields;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in FieldsToCopy(from.GetType())) f.SetValue(to, MapValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(MapValue(item, map));
                return list;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        Transform transformValue;

        /// <summary>
        /// A plain field in this stub, so any number is stored; Unity's layer property requires a
        /// value from 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer;
        /// <summary>
        /// A plain field in this stub, so any string is kept; Unity's tag setter refuses a tag that
        /// is not defined in the tag manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            Attach(transformValue);
            roots.Add(this);
        }

        /// <summary>Each component wakes as it is added, as AddComponent does.</summary>
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
            {
                if (t != typeof(Transform)) AddComponent(t);
            }
        }

        internal static List<GameObject> Roots { get { return roots; } }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var root in roots.ToArray())
                foreach (var go in root.Tree()) yield return go;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (var go in child.gameObject.Tree()) yield return go;
        }

        public Transform transform { get { return transformValue; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Wake();
            else if (was && !now) Sleep();
        }

        /// <summary>Awake and OnEnable for every component that becomes active in the hierarchy.</summary>
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var go in Tree().ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray()) c.Activate();
            }
        }

        /// <summary>OnDisable for the scripts that were active in the hierarchy (SetActive(false) has already
        /// cleared this object's own flag).</summary>
        internal void Sleep()
        {
            foreach (var c in components.ToArray()) c.Deactivate();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelfValue) child.gameObject.Sleep();
        }

        internal void UseRectTransform()
        {
            if (transformValue is RectTransform) return;
            var rect = new RectTransform();
            rect.TakeOver(transformValue);
            components[components.IndexOf(transformValue)] = rect;
            rect.gameObjectValue = this;
            transformValue.MarkDestroyed();
            transformValue = rect;
        }

        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
            Component.all.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy) c.Deactivate();
            c.Dispose();
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Sleep();
            foreach (var go in Tree().Reverse().ToList())
            {
                foreach (var c in go.components.ToArray()) c.Dispose();
                go.MarkDestroyed();
            }
            transformValue.AttachTo(null);
            roots.Remove(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                UseRectTransform();
                return transformValue;
            }
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (need.m_Type0 == typeof(RectTransform)) UseRectTransform();
                else if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (var go in AllObjects())
                if (go.activeInHierarchy && (go.name == name || (name.Contains("/") && go.transform.PathIs(name)))) return go;
            return null;
        }

        /// <summary>
        /// A plain string comparison in this stub, so a tag that is not defined just gives false;
        /// Unity also reports an error for such a tag.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }
    }
}
