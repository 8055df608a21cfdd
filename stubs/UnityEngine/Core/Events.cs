// Stand-in for UnityEngine.Events and UnityEngine.EventSystems (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>
    /// Delegates, UnityEvent listener lists and pointer-handler interfaces in Unity's shapes.
    /// Invoke calls a snapshot of the listeners in the order they were added. EventSystem finds UI
    /// under a point by walking the scene's active objects.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() => calls.Clear();
        // a copy for Instantiate: listeners on objects of the cloned tree point at the clones
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.calls = calls.Select(d => d.Target is Object && remap(d.Target) is object t && t != d.Target && !d.Method.IsStatic
                ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d).ToList();
            return c;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        /// <summary>
        /// The EventSystem argument is dropped here, while Unity keeps it on the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    /// <summary>
    /// Only two trigger types exist here. Unity's EventTriggerType also has click, drag, scroll and
    /// others, and its EventTrigger answers them all.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit }

    // each entry's callback runs on its pointer event
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        public void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        void Execute(EventTriggerType id, BaseEventData eventData) { foreach (var e in triggers) if (e.eventID == id) e.callback.Invoke(eventData); }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled);
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        // screen-space UI under the point, topmost first: objects with a RectTransform that contains it and a
        // live behaviour on them (a graphic), later in the hierarchy drawn on top
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var order = new List<GameObject>();
            void Walk(Transform t) { if (!t.gameObject.activeInHierarchy) return; order.Add(t.gameObject); foreach (Transform c in t) Walk(c); }
            foreach (var go in Engine.objects.ToArray()) if (go.transform.parent == null) Walk(go.transform);
            for (int i = order.Count - 1; i >= 0; i--)
            {
                var go = order[i];
                // Any enabled behaviour other than the EventSystem makes an object a hit here.
                // Unity's GraphicRaycaster tests only Graphics with raycastTarget set and orders
                // hits by canvas sorting and depth, not by hierarchy alone.
                if (go.transform is RectTransform rt && go.components.Any(c => c is Behaviour b && b.isActiveAndEnabled && !(c is EventSystem))
                    && RectTransformUtility.RectangleContainsScreenPoint(rt, eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }
}
