// Stand-in for UnityEngine.UI and UnityEngine.Events: Image, Text, Button, Toggle, ScrollRect, UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners count as persistent ones: Instantiate copies them, pointing them into the clone.</summary>
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                Engine.Guard(() => call());
            }
        }

        /// <summary>A copy whose listeners on cloned objects call the clones instead.</summary>
        internal UnityEvent CloneFor(Func<object, object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>();
            foreach (UnityAction call in listeners)
            {
                object target = map(call.Target);
                copy.listeners.Add(target == call.Target || call.Method.IsStatic ? call
                    : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A drawn UI element; raycastTarget ones catch the pointer.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled,
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360,
        }

        float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// These handlers are empty here; Unity's Selectable uses them to track pressed and
        /// highlighted states for its color or sprite transitions.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
        public void OnPointerEnter(PointerEventData eventData) { }
        public void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Clicks only while active and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, while Unity's Button reacts only to the left button.
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// A plain property: unlike Unity's Toggle, setting it raises no onValueChanged event and
        /// no toggle group is consulted.
        /// </summary>
        public bool isOn { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class Scrollbar : Selectable
    {
    }

    /// <summary>
    /// Horizontal scrolling only: the content's x is -normalizedPosition * content.offsetMax.x, and a drag moves
    /// it by the pointer's x travel since the drag began.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        float dragStartContentX, dragStartPointerX;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }

        public float horizontalNormalizedPosition
        {
            get { return content.offsetMax.x == 0 ? 0 : -content.localPosition.x / content.offsetMax.x; }
            set
            {
                Vector3 p = content.localPosition;
                content.localPosition = new Vector3(-value * content.offsetMax.x, p.y, p.z);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragStartContentX = content.localPosition.x;
            dragStartPointerX = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (horizontal)
            {
                Vector3 p = content.localPosition;
                // Unity's ScrollRect would also limit this by its movement type and keep scrolling
                // with inertia after release; here the content simply follows the pointer.
                content.localPosition = new Vector3(dragStartContentX + eventData.position.x - dragStartPointerX, p.y, p.z);
            }
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }
}
