// Stand-in for Unity's Instantiate: copies an object tree, its components' serialized fields, remapping references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Clone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// GameObject or Component: the whole object is copied (named "...(Clone)"), woken at once (Awake, OnEnable)
        /// unless a builder is running. Other objects (assets) are copied member-wise.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A null original gives null in this stub, unlike Unity, which throws an
                // ArgumentException.
                return original == null ? null : (Object)typeof(object).GetMethod("MemberwiseClone", Fields).Invoke(original, null);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            Engine.defer++;
            try
            {
                copy = CopyTree(src.transformComp, map);
                copy.name = src.name + "(Clone)";
                if (parent == null)
                {
                    copy.transformComp.localPos = src.transformComp.position;
                    Engine.roots.Add(copy.transformComp);
                }
                else
                {
                    copy.transformComp.parentT = parent;
                    parent.children.Add(copy.transformComp);
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, pair.Value, c.GetType().Assembly == typeof(Object).Assembly, map);
                    }
                }
            }
            finally
            {
                Engine.defer--;
            }
            // Inside a scene builder the copy's Awake and OnEnable wait for the builder to finish,
            // unlike Unity, where Instantiate calls Awake on active scripts before it returns.
            if (Engine.defer == 0 && copy.activeInHierarchy)
            {
                Engine.Wake(copy.transformComp);
            }
            return map[original];
        }

        static GameObject CopyTree(Transform srcT, Dictionary<Object, Object> map)
        {
            GameObject src = srcT.gameObject;
            Transform t = (Transform)Activator.CreateInstance(srcT.GetType(), true);
            t.CopyFrom(srcT);
            GameObject go = new GameObject(t, src.name) { layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[srcT] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).enabledFlag = b.enabledFlag;
                }
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in srcT.children)
            {
                if (!child.gameObject.destroyed)
                {
                    Transform ct = CopyTree(child, map).transformComp;
                    ct.parentT = t;
                    t.children.Add(ct);
                }
            }
            return go;
        }

        /// <summary>
        /// The engine's own components copy every field; game scripts copy what Unity serializes (public or
        /// [SerializeField], not [NonSerialized]); the rest keep their initial values.
        /// </summary>
        static void CopyFields(object src, object dst, bool all, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || (!all && (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))))
                    {
                        continue;
                    }
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(object));
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is UnityEvent e)
            {
                return e.CloneFor(x => x is Object xo && map.TryGetValue(xo, out Object m) ? m : x);
            }
            if (value is Array a && a.Rank == 1)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(MapValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            // A null field of a [Serializable] class type, or a null array or List, stays null in
            // the copy here, whereas Unity's serializer gives a new instance or an empty
            // collection.
            if (value != null && !value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, true, map);
                return copy;
            }
            return value;
        }
    }
}
