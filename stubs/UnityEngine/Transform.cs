// Stand-in for UnityEngine's Transform and RectTransform: the object tree and plain position values (world = parent's world + local).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Rotation kept as plain euler angles (nothing here rotates positions).</summary>
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // Neither direction applies the parent's scale, so under a scaled parent this differs
            // from Unity, where a parent's scale multiplies the local offset.
            get { return parentT == null ? localPos : parentT.position + localPos; }
            set { localPos = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null)
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Moves this object under the parent (null = a root, appended last); keeps the world position unless told not to.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentT))
            {
                return;
            }
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(this);
            }
            parentT = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(this);
            }
            // Only the world position is kept here; local scale and euler angles are left as they
            // were, whereas Unity also adjusts them so world rotation and scale stay the same.
            if (worldPositionStays)
            {
                position = world;
            }
            if (before != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, !before);
            }
        }

        /// <summary>Iterates over a copy of the children, so the loop may reparent them.</summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary>AddComponent&lt;RectTransform&gt; on a plain object: the new transform takes this one's place.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.gameObject = gameObject;
            t.parentT = parentT;
            t.localPos = localPos;
            t.localScale = localScale;
            t.localEulerAngles = localEulerAngles;
            List<Transform> list = parentT != null ? parentT.children : Engine.roots;
            list[list.IndexOf(this)] = t;
            foreach (Transform c in children)
            {
                c.parentT = t;
                t.children.Add(c);
            }
            children.Clear();
            gameObject.components[gameObject.components.IndexOf(this)] = t;
            gameObject.transformComp = t;
            destroyed = true;
        }

        internal virtual void CopyFrom(Transform src)
        {
            localPos = src.localPos;
            localScale = src.localScale;
            localEulerAngles = src.localEulerAngles;
        }
    }

    /// <summary>UI transform: position in screen pixels; anchors, offsets and size are stored plain values.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        /// <summary>
        /// The rect is centred on the origin whatever pivot is set; Unity places its corner at
        /// -pivot * size, so the two agree only at the default 0.5 pivot.
        /// </summary>
        public Rect rect { get { return new Rect(sizeDelta * -0.5f, sizeDelta); } }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                offsetMax = r.offsetMax;
                pivot = r.pivot;
            }
        }
    }
}
