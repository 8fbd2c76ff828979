// Stand-in for Unity's Object, GameObject, Component and Behaviour: identity, destroyed-equals-null, activation, components, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;
        [NonSerialized] string objName;

        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null"; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return id; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (t <= 0f)
            {
                if (!obj.destroyPending) { obj.destroyPending = true; EngineLoop.destroyQueue.Add(obj); }
            }
            else
            {
                EngineLoop.delayedDestroys.Add(new KeyValuePair<double, Object>(EngineLoop.time + t, obj));
            }
        }
        /// <summary>
        /// No asset check happens here, unlike Unity, which refuses to destroy an asset unless
        /// allowDestroyingAssets is passed. Here a prefab made by CreatePrefab is torn down like a
        /// scene object.
        /// </summary>
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        /// <summary>
        /// Passing a component here throws InvalidCastException in Cloner. Unity instead copies the
        /// component's whole GameObject and returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

        // Objects and components on active scene objects, in creation order of their objects.
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineLoop.sceneObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            }
            return list.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { Object[] a = FindObjectsOfType(typeof(T)); return a.Length > 0 ? (T)a[0] : null; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAssetRoot;
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool live;   // currently active in the scene (messages delivered)

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { EngineLoop.Refresh(this); }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAssetRoot = asset;
            AttachComponent(new RectTransform());   // every object carries a RectTransform here (the game is all UI)
            EngineLoop.sceneObjects.Add(this);
        }

        internal void AttachComponent(Component c)
        {
            c.go = this;
            c.creationOrder = ++EngineLoop.creationCounter;
            if (c is Transform t) transformValue = t;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        [NonSerialized] Transform transformValue;
        public Transform transform { get { return transformValue; } }
        /// <summary>
        /// Any string is accepted here, unlike Unity, where setting a tag that is not defined in
        /// the tag manager throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        internal bool IsAsset { get { return transformValue.root.gameObject.isAssetRoot; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform p = transformValue.parent;
                return activeSelfValue && (p == null ? !isAssetRoot : p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfValue == value) return;
            activeSelfValue = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// Attributes such as RequireComponent and DisallowMultipleComponent are not consulted
        /// here. Unity adds the required components first and refuses a disallowed duplicate.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return GetComponent(type);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var l = GetComponentsInChildren<T>(includeInactive); return l.Length > 0 ? l[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !IsAsset) return;
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform ch in transform.children.ToArray()) ch.gameObject.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!EngineLoop.SendMessageTo(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The whole name is compared as one string, so "Parent/Child" matches no path here. Unity
        /// treats a name containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.sceneObjects)
                if (!go.destroyed && go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal int creationOrder;
        [NonSerialized] internal bool awoken, started, enabledSent;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (go != null) EngineLoop.Refresh(go);
            }
        }
    }

    // Deep copy for Object.Instantiate: hierarchy, components, serialized fields; references inside the copy are remapped.
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = (GameObject)original;   // the code instantiates GameObjects only
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
                copy.name = src.name + "(Clone)";
                if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            }
            finally
            {
                EngineLoop.suspend--;
            }
            EngineLoop.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            var tr = go.transform;
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = tr;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyTree(ch.gameObject, map);
                cg.transform.SetParent(tr, false);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fs = list.ToArray();
            fieldCache[type] = fs;
            return fs;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (Serializable(f.FieldType, f.DeclaringType.Assembly == typeof(Object).Assembly)) f.SetValue(dst, Map(v, map));
            }
        }

        static bool Serializable(Type t, bool engine)
        {
            if (engine || t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            // Nested collections such as List<List<int>> or int[][] pass this test and get copied,
            // unlike Unity, which does not serialize a collection of collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], false);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            // A null plain field stays null in the copy. Unity's serializer does not keep null for
            // custom serializable classes and fills such a field with a default instance.
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : (Object.IsAlive(o) ? o : null);
            if (v is Array a)
            {
                Type et = t.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string) || (et.IsValueType && et.Assembly == typeof(Object).Assembly)) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(Map(e, map));
                return nl;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (map.TryGetValue(v, out object done)) return done;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Registering the copy makes two fields that share one plain object also share one
            // copy. Unity's default serialization instead gives each field its own separate copy.
            if (!t.IsValueType) map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace AOT
{
    // Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute (marks native callbacks for IL2CPP; nothing to do here).
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
