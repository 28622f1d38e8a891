/*
 * Defines the payload for gesture events and the ExecuteEvents callbacks that route it to
 * IGestureBegin, IGestureMove, IGestureEnd and IGestureNoTouch handlers through Unity's event
 * system. Each Execute overload casts the generic BaseEventData to GestureEventData with
 * ValidateEventData and calls the matching handler method. ValidateEventData throws
 * ArgumentException for any other data type. The public properties expose these overloads as
 * EventFunction delegates for ExecuteEvents.Execute.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace UGUI
{
    public class GestureEventData : BaseEventData
    {
        /// <summary>
        /// GestureListener reads the pointer's position and delta from this field.
        /// </summary>
        public UnityEngine.EventSystems.PointerEventData mData;
        public int mTouchId;

        /// <summary>
        /// The default id is the value GestureListener treats as no touch being tracked.
        /// </summary>
        public GestureEventData(EventSystem ES, int touchId = GestureData.DEFAULT_TOUCH_ID)
            : base(ES)
        {
            this.mTouchId = touchId;
        }
    }

    public static class GestureEvent
    {
        private static void Execute(IGestureBegin handler, BaseEventData eventData)
        {
            handler.OnBegin(ExecuteEvents.ValidateEventData<GestureEventData>(eventData));
        }

        public static ExecuteEvents.EventFunction<IGestureBegin> pGestureBeginHandler
        {
            get { return Execute; }
        }

        private static void Execute(IGestureMove handler, BaseEventData eventData)
        {
            handler.OnMove(ExecuteEvents.ValidateEventData<GestureEventData>(eventData));
        }

        public static ExecuteEvents.EventFunction<IGestureMove> pGestureMoveHandler
        {
            get { return Execute; }
        }

        private static void Execute(IGestureEnd handler, BaseEventData eventData)
        {
            handler.OnEnd(ExecuteEvents.ValidateEventData<GestureEventData>(eventData));
        }

        public static ExecuteEvents.EventFunction<IGestureEnd> pGestureEndHandler
        {
            get { return Execute; }
        }

        /// <summary>
        /// The no-touch handler takes no event data.
        /// </summary>
        private static void Execute(IGestureNoTouch handler, BaseEventData eventData)
        {
            handler.OnNoTouch();
        }

        public static ExecuteEvents.EventFunction<IGestureNoTouch> pGestureNoTouchHandler
        {
            get { return Execute; }
        }
    }
}
