// Stand-in for UnityEngine.EventSystems: EventSystem, raycasts over UI graphics, pointer event data and handler interfaces, and the input module that turns Input into pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Hit-tests UI graphics as plain boxes and turns the Input pointer into pointer events. Unlike
    /// Unity, there is no raycaster or canvas sorting, and events flow only while the pointer is
    /// pressed or just released.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub; Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold { get; set; } = 10;

        /// <summary>The first active, enabled EventSystem.</summary>
        public static EventSystem current
        {
            get { return FirstEnabled<EventSystem>(); }
        }

        /// <summary>
        /// Active, enabled Images/Texts with raycastTarget whose box (position ± sizeDelta/2 × lossy scale) holds the
        /// point; topmost (latest in hierarchy order) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 p = eventData.position;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Graphic g && !g.destroyed && g.enabled && g.raycastTarget)
                    {
                        Vector3 pos = rt.position, scale = rt.localScale;
                        for (Transform t = rt.parentT; t != null; t = t.parentT)
                        {
                            scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, 1);
                        }
                        // Unlike Unity, the box is always centred on the position, with pivot and
                        // rotation ignored. The order is hierarchy order only, with no canvas sort
                        // order or depth.
                        float hw = Math.Abs(rt.sizeDelta.x * scale.x) / 2, hh = Math.Abs(rt.sizeDelta.y * scale.y) / 2;
                        if (p.x >= pos.x - hw && p.x <= pos.x + hw && p.y >= pos.y - hh && p.y <= pos.y + hh)
                        {
                            raycastResults.Insert(0, new RaycastResult { gameObject = go });
                        }
                    }
                }
            }
        }
    }

    /// <summary>The input module: compares Input with the last frame and sends pointer events, touch style.</summary>
    internal static class PointerInput
    {
        static bool wasDown, dragging, eligibleForClick;
        static Vector2 lastPos;
        static GameObject hovered, pressed, dragged;
        static PointerEventData data;

        internal static void Clear()
        {
            wasDown = dragging = eligibleForClick = false;
            hovered = pressed = dragged = null;
        }

        internal static void Process()
        {
            EventSystem es = EventSystem.current;
            bool down = Input.pointerDown;
            Vector2 pos = Input.mousePosition;
            // An unpressed pointer sends nothing here, so Enter and Exit never fire on plain mouse
            // movement as they do with Unity's standalone input module.
            if (es == null || (!down && !wasDown))
            {
                wasDown = down;
                lastPos = pos;
                return;
            }
            data = new PointerEventData(es) { position = pos, pressPosition = data?.pressPosition ?? pos };
            GameObject over = TopHit(es, pos);
            if (down && !wasDown)
            {
                HoverTo(over);
                data.pressPosition = pos;
                pressed = Send<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(over), h => h.OnPointerDown(data))
                    ?? HandlerOf<IPointerClickHandler>(over);
                eligibleForClick = true;
                dragged = HandlerOf<IDragHandler>(over);
                dragging = false;
            }
            else if (down)
            {
                HoverTo(over);
                if (dragged != null)
                {
                    float t = es.pixelDragThreshold;
                    if (!dragging && (pos - data.pressPosition).sqrMagnitude >= t * t)
                    {
                        Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                        dragging = true;
                        if (pressed != dragged)
                        {
                            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                            eligibleForClick = false;
                            pressed = null;
                        }
                    }
                    if (dragging && pos != lastPos)
                    {
                        Send<IDragHandler>(dragged, h => h.OnDrag(data));
                    }
                }
            }
            else
            {
                Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                if (eligibleForClick && pressed != null && pressed == HandlerOf<IPointerClickHandler>(over))
                {
                    Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
                }
                if (dragging)
                {
                    Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
                }
                pressed = dragged = null;
                dragging = false;
                // Hover is cleared on every release, touch style, where Unity's mouse input keeps
                // the object under the cursor hovered.
                HoverTo(null);
            }
            wasDown = down;
            lastPos = pos;
        }

        /// <summary>Engine.PointerDown/PointerUp: the event straight to the object, no raycast.</summary>
        internal static void Press(GameObject go, bool down)
        {
            PointerEventData d = new PointerEventData(EventSystem.current) { position = go.transform.position, pressPosition = go.transform.position };
            if (down)
            {
                Send<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(go), h => h.OnPointerDown(d));
            }
            else
            {
                Send<IPointerUpHandler>(HandlerOf<IPointerUpHandler>(go), h => h.OnPointerUp(d));
            }
        }

        static GameObject TopHit(EventSystem es, Vector2 pos)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            es.RaycastAll(new PointerEventData(es) { position = pos }, hits);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        /// <summary>Enter/exit as the hovered handler changes.</summary>
        static void HoverTo(GameObject over)
        {
            GameObject target = HandlerOf<IPointerEnterHandler>(over) ?? HandlerOf<IPointerExitHandler>(over);
            if (target == hovered)
            {
                return;
            }
            GameObject old = hovered;
            hovered = target;
            Send<IPointerExitHandler>(old, h => h.OnPointerExit(data));
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        }

        /// <summary>The object itself or the nearest parent with an active, enabled T handler (Unity's ExecuteEvents.GetEventHandler).</summary>
        static GameObject HandlerOf<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parentT)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T && Usable(c))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        static bool Usable(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled); }

        /// <summary>Calls every usable T on the object; returns it when any handled the event.</summary>
        static GameObject Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null)
            {
                return null;
            }
            bool handled = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is T h && Usable(c))
                {
                    handled = true;
                    Engine.Guard(() => call(h));
                }
            }
            return handled ? go : null;
        }
    }
}
