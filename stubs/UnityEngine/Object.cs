// Stand-in for the Unity engine (UnityEngine), not the engine: objects, components and their life
// cycle as Unity runs them, with only the members the game's scripts call. Time.RunFrame, which the
// host calls once a frame, is the one member that Unity itself lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        /// <summary>False when null or destroyed, as in Unity.</summary>
        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroys at once in this stub, unlike Unity, which removes the object only after the
        /// current frame's updates; here a destroyed object already reads as null later in the same
        /// frame.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        /// <summary>
        /// Does nothing here, since there are no scene loads; in Unity it keeps the object alive
        /// when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone.Make(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone.Make(original, position);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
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
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the method by name after the delay, in game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>Calls a message method (Awake, Start, Update...) found by name, private or not.</summary>
        internal void Call(string method)
        {
            var key = (GetType(), method);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                messages[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (m != null) Engine.Run(() => m.Invoke(this, null));
        }

        internal void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled) Call("OnEnable");
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        /// <summary>Awake and OnEnable when the object becomes active in the hierarchy, OnDisable when it goes inactive.</summary>
        internal void Activate(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (on) b.Awaken();
                else if (b.awoken && b.enabled) b.Call("OnDisable");
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy) b.Awaken();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity's GameObject.Find, which also accepts a
            // path of names separated by '/'.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Calls the named method, with no parameter or with the value, on each script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == methodName && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (!(c is MonoBehaviour) || m == null) continue;
                received = true;
                Engine.Run(() => m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null));
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void Remove()
        {
            // No OnDestroy is sent here, unlike Unity, which calls it on each awoken script of the
            // object and of its children.
            if (activeInHierarchy) Activate(false);
            transform.Detach();
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && b.enabled && activeInHierarchy) b.Call("OnDisable");
            c.destroyed = true;
            components.Remove(c);
        }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain field in this stub, so moving a parent does not move its children, unlike Unity,
        /// where position is the world position derived through the parent's transform.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p)
        {
            bool was = gameObject.activeInHierarchy;
            Detach();
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (was != gameObject.activeInHierarchy) gameObject.Activate(!was);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        /// <summary>The child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>Object.Instantiate: clones an object with its children and components; references inside the clone point at the clone's own parts.</summary>
    static class Clone
    {
        internal static T Make<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Tree(source, map, null);
            foreach (var pair in map)
            {
                if (pair.Key is Component c) Fields(c, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Tree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(parent != null && source.activeSelf);
            if (parent != null) copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) Tree(child.gameObject, map, copy.transform);
            return copy;
        }

        static void Fields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied too unless marked NonSerialized, unlike Unity,
                    // which copies only public or SerializeField fields of serializable types.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
                }
            }
        }

        /// <summary>Values, strings, engine objects and arrays of them are copied, references into the source remapped; other objects keep the clone's own.</summary>
        static bool Copy(object v, Dictionary<Object, Object> map, out object copied)
        {
            copied = v is Object o && map.TryGetValue(o, out Object mapped) ? mapped : v;
            if (v == null || v is Object || v is string || v.GetType().IsValueType) return true;
            // Lists and other class instances are not copied, so the clone keeps the ones its own
            // constructor made; Unity does copy serialized List fields and Serializable classes.
            if (!(v is Array a) || !(a.GetType().GetElementType().IsValueType || typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))) return false;
            Array c = (Array)a.Clone();
            for (int i = 0; i < c.Length; i++)
            {
                if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) c.SetValue(m, i);
            }
            copied = c;
            return true;
        }
    }

    /// <summary>The scripts of the scene and the frame loop that runs them.</summary>
    static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>
        /// LateUpdate and FixedUpdate are never called in this stub, unlike Unity, which runs them
        /// each frame alongside Update.
        /// </summary>
        internal static void Frame()
        {
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (!b.destroyed && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) b.Call("Update");
            }
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(i);
                if (i.target) i.target.Call(i.method);
            }
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
