// Stand-in for UnityEngine's GameObject and Component: components, active state, layer, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list with the Transform first and adds each new object as a root.
    /// Unlike Unity, a component flagged destroyed drops out of GetComponent lookups at once rather
    /// than at the end of the frame.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComp;
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>A RectTransform among the types makes this a UI object from the start.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            bool ui = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            transformComp = ui ? new RectTransform() : new Transform();
            transformComp.gameObject = this;
            components.Add(transformComp);
            Engine.roots.Add(transformComp);
            foreach (Type t in componentTypes)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        /// <summary>Not created through the constructor: used by Instantiate, which wires the tree itself.</summary>
        internal GameObject(Transform t, string name)
        {
            this.name = name;
            transformComp = t;
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform { get { return transformComp; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComp; t != null; t = t.parentT)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (before != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !before);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the component (and what its RequireComponent names); on an active object it wakes at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            if (type == typeof(RectTransform))
            {
                if (!(transformComp is RectTransform))
                {
                    transformComp.ReplaceWith(new RectTransform());
                }
                return transformComp;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Depth first, this object first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transformComp, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t.gameObject;
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T x)
                {
                    list.Add(x);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, includeInactive, list);
            }
        }

        /// <summary>First active object of that name, in hierarchy order.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole, so a path with slashes never matches, unlike Unity's Find,
            // which walks such a path down the hierarchy.
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
            internal set { go = value; }
        }

        public Transform transform { get { return go.transformComp; } }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Scripts get OnEnable/OnDisable when this changes on an active object.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    if (this is MonoBehaviour mb && !destroyed)
                    {
                        Engine.EnabledChanged(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled { get { return !destroyed && enabledFlag && go.activeInHierarchy; } }

        /// <summary>The first enabled T on an active object (Camera.main, EventSystem.current).</summary>
        internal static T FirstEnabled<T>() where T : Behaviour
        {
            foreach (T b in FindObjectsOfType<T>())
            {
                if (b.enabled)
                {
                    return b;
                }
            }
            return null;
        }
    }
}
