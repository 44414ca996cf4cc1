// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, BoxCollider): a plain replacement, not Unity itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj)
        {
            // Destroying a Component here destroys its whole GameObject; Unity removes only that
            // component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The object and its children go at once, with OnDisable and OnDestroy run here; Unity
            // delays destruction to the end of the frame.
            if (go != null) go.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.Root().gameObject.keep = true;
        }

        /// <summary>Clones the object's hierarchy with its components; references inside the
        /// clone are pointed at the cloned objects, as Unity does.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            // The clone goes under the original's parent, whereas Unity's one-argument Instantiate
            // puts it at the scene root.
            GameObject copy = source.CloneInto(map, source.transform.parent);
            foreach (Object made in map.Values.ToList())
            {
                if (!(made is Component c) || made is Transform) continue;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object target && map.TryGetValue(target, out Object mapped))
                            f.SetValue(c, mapped);
            }
            foreach (GameObject go in copy.Subtree().Where(x => x.activeInHierarchy))
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) mb.Wake();
            return original is GameObject ? copy as T : map[original] as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool _activeSelf = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject_ = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            Change(() => _activeSelf = value);
        }

        public void SetActiveRecursively(bool value)
        {
            Change(() => { foreach (GameObject g in Subtree()) g._activeSelf = value; });
        }

        internal List<GameObject> Subtree()
        {
            var all = new List<GameObject> { this };
            foreach (Transform child in transform.children) all.AddRange(child.gameObject.Subtree());
            return all;
        }

        /// <summary>Applies an activation change, then runs Awake and OnEnable, or OnDisable, on
        /// the objects whose activeInHierarchy changed.</summary>
        internal void Change(Action apply)
        {
            var before = new HashSet<GameObject>(Subtree().Where(g => g.activeInHierarchy));
            apply();
            foreach (GameObject g in Subtree())
            {
                if (g.activeInHierarchy == before.Contains(g)) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (g.activeInHierarchy) mb.Wake();
                    else if (mb.enabled && mb.awoken) mb.Call("OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject_ = this;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Wake();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, as NGUI's
        /// buttons, checkboxes and sliders deliver their events.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped without a word; Unity's default
            // SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                mb.Call(methodName, value);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (activeInHierarchy && mb.enabled && mb.awoken) mb.Call("OnDisable");
                if (mb.awoken) mb.Call("OnDestroy");
                mb.destroyed = true;
            }
            transform.parent = null;
            Engine.roots.Remove(this);
            destroyed = true;
        }

        internal GameObject CloneInto(Dictionary<Object, Object> map, Transform parent)
        {
            // The clone keeps the original's name; Unity appends "(Clone)".
            var copy = new GameObject(name) { _activeSelf = _activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // MemberwiseClone is shallow, so lists and other reference fields that are not
                // remapped stay shared with the original; Unity copies serialized fields by value.
                var clone = (Component)c.MemberwiseCloneComponent();
                clone.gameObject_ = copy;
                if (clone is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                copy.components.Add(clone);
                map[c] = clone;
            }
            copy.transform.parent = parent;
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneInto(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;
        public GameObject gameObject { get { return gameObject_; } }
        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }
        public Transform transform { get { return gameObject_.transform; } }
        public T GetComponent<T>() where T : class { return gameObject_.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject_.GetComponentInChildren<T>(); }
        internal object MemberwiseCloneComponent() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class BoxCollider : Behaviour
    {
    }

    /// <summary>Awake, OnEnable, Start, Update, OnDisable and OnDestroy are called by name, as
    /// Unity calls them.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void Tick()
        {
            if (destroyed || !enabled || !gameObject.activeInHierarchy) return;
            if (!started) { started = true; Call("Start"); }
            if (!destroyed && enabled && gameObject.activeInHierarchy) Call("Update");
        }

        internal bool Call(string method, object value = null)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try
                {
                    m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(GetType().Name + "." + method + ": " + e.InnerException);
                }
                return true;
            }
            return false;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                // The local position is kept when the parent changes, so the world position moves;
                // Unity's parent setter keeps the world position.
                _parent = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
            }
        }

        public Vector3 position
        {
            // Only local positions are added up here, ignoring rotation and scale, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string path)
        {
            Transform at = this;
            foreach (string part in path.Split('/'))
            {
                at = at.children.FirstOrDefault(c => c.gameObject.name == part);
                if (at == null) return null;
            }
            return at;
        }

        internal Transform Root() { return parent == null ? this : parent.Root(); }
    }
}
