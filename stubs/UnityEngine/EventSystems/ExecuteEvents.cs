// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents: calls a handler functor on the
// components of a GameObject that implement the handler interface.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T result = data as T;
            if (result == null) throw new ArgumentException(String.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
            return result;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IDropHandler> dropHandler { get { return (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IScrollHandler> scrollHandler { get { return (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e)); } }
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, e) => h.OnUpdateSelected(e); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, e) => h.OnSelect(e); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, e) => h.OnDeselect(e); } }
        public static EventFunction<IMoveHandler> moveHandler { get { return (h, e) => h.OnMove(ValidateEventData<AxisEventData>(e)); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }
        public static EventFunction<ICancelHandler> cancelHandler { get { return (h, e) => h.OnCancel(e); } }

        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            List<T> result = new List<T>();
            if (target == null || !target.activeInHierarchy) return result;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                result.Add((T)(object)c);
            }
            return result;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            Transform t = root.transform;
            while (t != null)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
                t = t.parent;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }
    }
}
