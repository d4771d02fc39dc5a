// Stand-in for UnityEngine.EventSystems: EventSystem.current and its UI raycast, pointer event data, the pointer
// handler interfaces (PlayerLoop dispatches them) and EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable() => current = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject g in Raycast(eventData.position))
                raycastResults.Add(new RaycastResult { gameObject = g });
        }

        // Enabled raycast-target Graphics under a Canvas whose rect holds the screen point (taken into the world
        // through the canvas' camera), topmost (drawn last) first.
        internal static List<GameObject> Raycast(Vector2 screen)
        {
            var hits = new List<GameObject>();
            foreach (GameObject o in PlayerLoop.objects.ToArray())
                if (o.transform.parent == null && !o.destroyed)
                    Collect(o.transform, screen, null, hits);
            hits.Reverse();
            return hits;
        }

        // point: the screen point in the world of the canvas above t, null while no canvas is above.
        static void Collect(Transform t, Vector2 screen, Vector2? point, List<GameObject> hits)
        {
            GameObject g = t.gameObject;
            if (!g.activeSelf)
                return;
            Canvas canvas = g.GetComponent<Canvas>();
            if (point == null && canvas != null)
                point = canvas.ScreenToWorld(screen);
            foreach (Component c in g.components)
                if (point != null && c is Graphic gr && gr.live && gr.raycastTarget && gr.rectTransform.WorldRect().Contains(point.Value))
                {
                    hits.Add(g);
                    break;
                }
            foreach (Transform child in t.children)
                Collect(child, screen, point, hits);
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    // Carries the pointer down and up to the callbacks of its entries.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id)
                    e.callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }
}
