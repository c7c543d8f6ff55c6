// Stand-in for UnityEngine.EventSystems (no Unity here): EventSystem routes host clicks and typed text to the handler interfaces, as Unity's input module does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub, unlike Unity, which keeps it for the
        /// data's selected object and input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Delegates;
        public List<Entry> triggers { get { return m_Delegates ?? (m_Delegates = new List<Entry>()); } set { m_Delegates = value; } }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static GameObject selected;

        public EventSystem() { systems.Add(this); }

        // m_Live: an object in the world, not a prefab's template.
        static bool IsOnActiveObject(EventSystem s) { return s != null && s.gameObject.m_Live && s.gameObject.activeInHierarchy; }

        // The first enabled EventSystem on an active object, as Unity's list of enabled systems.
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                foreach (var s in systems) if (IsOnActiveObject(s) && s.enabled) return s;
                return null;
            }
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        // The mouse (-1) or the touch with this finger id is over a raycast target of a canvas with a GraphicRaycaster.
        public bool IsPointerOverGameObject(int pointerId)
        {
            // This stub raycasts the pointer's current position afresh, unlike Unity, which
            // answers from the input module's last pointer event and gives false when there is no
            // input module.
            Vector2 pos = Input.mousePosition;
            if (pointerId >= 0)
            {
                int i = 0;
                for (; i < Input.touchCount; i++)
                    if (Input.GetTouch(i).fingerId == pointerId) { pos = Input.GetTouch(i).position; break; }
                if (i == Input.touchCount) return false;
            }
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = pos }, results);
            return results.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<KeyValuePair<int, GameObject>>();
            foreach (var g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.enabled || !g.gameObject.activeInHierarchy || !g.raycastTarget) continue;
                var canvas = g.canvas;
                if (canvas == null || !canvas.enabled) continue;
                var raycaster = canvas.GetComponent<GraphicRaycaster>();
                if (raycaster == null || !raycaster.enabled) continue;
                // No mask or raycast filter is consulted in this stub, unlike Unity's graphic
                // raycast, where masks can exclude a point inside the rect.
                if (!RectTransformUtility.ScreenRect(g.rectTransform).Contains(eventData.position)) continue;
                hits.Add(new KeyValuePair<int, GameObject>(canvas.sortingOrder, g.gameObject));
            }
            // Highest sorting order first; within a canvas, what is drawn later (deeper, later sibling) is on top.
            hits.Sort((a, b) => a.Key != b.Key ? b.Key.CompareTo(a.Key) : DrawOrder(b.Value).CompareTo(DrawOrder(a.Value)));
            foreach (var h in hits)
                raycastResults.Add(new RaycastResult { gameObject = h.Value });
        }

        static string DrawOrder(GameObject go)
        {
            var s = "";
            for (var t = go.transform; t.parent != null; t = t.parent) s = t.GetSiblingIndex().ToString("D6") + "/" + s;
            return s;
        }

        // Outside Unity's API: a tap on go as the standalone input module delivers it (selection, pointer down, up,
        // click), each to the first object up the parent chain that handles it. False when nothing was delivered:
        // go is missing or inactive, or every EventSystem is disabled.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var system = current;
            if (system == null && systems.Exists(IsOnActiveObject)) return false;
            var data = new PointerEventData(system) { position = RectTransformUtility.ScreenPoint(go.transform) };
            // A press away from the selected object deselects it (an InputField loses focus);
            // Selectable.OnPointerDown selects the pressed one.
            if (GetEventHandler<ISelectHandler>(go) != selected) Select(null, data);
            var pressed = GetEventHandler<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            if (pressed == null) pressed = GetEventHandler<IPointerClickHandler>(go);
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed != null && pressed == GetEventHandler<IPointerClickHandler>(go))
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            return pressed != null;
        }

        // Outside Unity's API: types text into the focused InputField; '\b' deletes the last character, '\n' ends
        // the edit. False when no InputField has focus.
        public static bool Type(string text)
        {
            var field = InputField.focused;
            if (field == null || !field.isFocused) return false;
            foreach (var ch in text ?? "")
            {
                if (!field.isFocused) break;
                field.KeyPressed(ch);
            }
            return true;
        }

        internal static void Select(GameObject go, BaseEventData data)
        {
            if (selected == go) return;
            var old = selected;
            selected = go;
            Execute<IDeselectHandler>(old, h => h.OnDeselect(data));
            Execute<ISelectHandler>(go, h => h.OnSelect(data));
        }

        static List<T> Receivers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.enabled)) list.Add(h);
            return list;
        }

        static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Receivers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> f) where T : class, IEventSystemHandler
        {
            foreach (var h in Receivers<T>(go))
            {
                try { f(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
