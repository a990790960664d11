// Stand-in for UnityEngine.Object: names, the destroyed-compares-null rule, Instantiate, Destroy, Find, and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Tracks destruction with a flag so that ==, != and the bool conversion treat a destroyed
    /// object as null, as Unity does.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>Unity's "fake null": a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroyed at once as far as == null goes; taken out of the hierarchy at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Engine.DestroyObject(go, false);
            }
            else if (obj is Component c)
            {
                Engine.DestroyComponent(c);
            }
            else if (!ReferenceEquals(obj, null))
            {
                // A plain Object is flagged here at once, so it equals null straight away, while
                // Unity's Destroy leaves it non-null until after the current Update loop.
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone.Instantiate(original, parent); }

        public static Object Instantiate(Object original) { return Clone.Instantiate(original, null); }

        /// <summary>First component of the type on an active object, in hierarchy order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            List<Object> all = FindAll(type, true);
            return all.Count > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

        static List<Object> FindAll(Type type, bool first)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (!c.destroyed && type.IsInstanceOfType(c))
                        {
                            list.Add(c);
                            if (first)
                            {
                                return list;
                            }
                        }
                    }
                }
            }
            return list;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type type) { m_Type0 = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
