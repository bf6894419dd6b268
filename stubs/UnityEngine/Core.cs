// Stand-in of the Unity engine's object model and player loop: objects, components, the
// hierarchy, Instantiate/Destroy, messages called by name, coroutines and frames. Not Unity itself.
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

        public virtual string name { get; set; }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public override bool Equals(object o)
        {
            return o is Object u && this == u;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = src.CopyTree(null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) Engine.Remap(c, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Add(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent when the object becomes active in the hierarchy; unlike Unity, no
            // OnEnable or OnDisable is called when an object is activated or deactivated.
            active = value;
            if (activeInHierarchy) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (!activeSelf) return found.ToArray();
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.rotation = transform.rotation;
            go.transform.SetParent(parent, false);
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CopyTree(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        // Engine parts copy all their state; scripts copy their public (serialized) fields.
        internal virtual Component Copy()
        {
            if (GetType().Assembly == typeof(Component).Assembly) return (Component)MemberwiseClone();
            var copy = (Component)Activator.CreateInstance(GetType());
            // Only public instance fields are copied, so a private field marked [SerializeField]
            // keeps its default in the clone, unlike Unity, which copies every serialized field.
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(copy, f.GetValue(this));
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Advance(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this)) co.done = true;
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Kept as a world rotation that a parent does not pass on to its children, whereas Unity
        /// turns children with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            // Only the parent's position is added, so a parent's rotation and scale do not move
            // the child as they would in Unity: a child at local (1, 0) under a parent at (2, 3)
            // with scale 2 sits at (3, 3) here, not at (4, 3).
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            // Matches only a direct child by its exact name; unlike Unity, a path such as "a/b" is
            // not followed and finds nothing.
            return children.FirstOrDefault(c => c.name == n);
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }
    }

    /// <summary>
    /// The player loop, run by the host: one Step is one frame.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        public static List<GameObject> all = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static int frame;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Starts anew: an empty scene, time running from zero, no input, and the same random
        /// numbers each time, so that a play can be repeated.
        /// </summary>
        public static void Reset()
        {
            Random.rng = new System.Random(1);
            all.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            frame = 0;
            fixedTime = Time.time = 0;
            Time.timeScale = 1;
            Input.mousePosition = Vector3.zero;
            Input.down = false;
        }

        /// <summary>
        /// Puts an object and its children into the scene and wakes those that are active.
        /// </summary>
        public static void Add(GameObject root)
        {
            foreach (GameObject g in root.Tree())
            {
                g.inScene = true;
                all.Add(g);
            }
            Awaken(root);
        }

        internal static void Awaken(GameObject root)
        {
            foreach (GameObject g in root.Tree().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken) continue;
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        /// <summary>
        /// Calls a message by name on a component, private methods too, if it has one.
        /// </summary>
        internal static void Call(Component c, string method, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[(type, method)] = m;
            }
            if (m == null || c.destroyed) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + " in " + type.Name + "." + method + ": " + e.InnerException.Message);
            }
        }

        /// <summary>
        /// Sends a message to every script on an object, as SendMessage does.
        /// </summary>
        internal static void Send(GameObject g, string method, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, arg);
        }

        static List<MonoBehaviour> Live()
        {
            return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && b.awoken).ToList();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, method);
        }

        /// <summary>
        /// One frame of dt seconds of real time.
        /// </summary>
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedTime >= FixedStep)
            {
                fixedTime -= FixedStep;
                Time.deltaTime = FixedStep;
                CallAll("FixedUpdate");
                Physics2D.Step(FixedStep);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            CallAll("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.frame < frame && Time.time >= co.wakeAt) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Animator a in all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                a.Step(Time.deltaTime);
            Input.down = false;
            var due = destroys.Where(d => d.at <= Time.time).ToList();
            destroys.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) Remove(d.obj);
        }

        internal static void Advance(Coroutine co)
        {
            co.frame = frame;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            co.wakeAt = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        static void Remove(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                return;
            }
            var go = (GameObject)obj;
            foreach (GameObject g in go.Tree().ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
                g.destroyed = true;
                g.components.ForEach(k => k.destroyed = true);
                all.Remove(g);
            }
            go.transform.SetParent(null);
        }

        /// <summary>
        /// Points the fields of a copied component that referred inside the copied tree at the copies.
        /// </summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.Name.Contains("k__BackingField") && t.Assembly != typeof(Engine).Assembly) continue;
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
                    else if (v is Events.UnityEventBase e) f.SetValue(c, e.Copy(map));
                    else if (v is IList list && (v.GetType().IsArray || v.GetType().IsGenericType))
                    {
                        IList copy = v.GetType().IsArray ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
                        for (int i = 0; i < list.Count; i++)
                        {
                            object item = list[i] is Object oi && map.TryGetValue(oi, out Object mi) ? mi : list[i];
                            if (copy.IsFixedSize) copy[i] = item;
                            else copy.Add(item);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
