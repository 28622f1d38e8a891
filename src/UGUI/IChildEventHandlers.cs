/*
 * Declares handler interfaces for events that first happened on a child object and are passed up
 * to a parent. Each extends IEventSystemHandler, which is what lets ExecuteEvents find and call
 * them on a component. The pointer, drag, drop and scroll handlers receive ChildEventData, so a
 * handler sees both the pointer data and which child got it. The select, deselect,
 * update-selected, submit and cancel handlers take plain BaseEventData, and the move handler takes
 * AxisEventData, as Unity's own handlers of those events do.
 */
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// Handlers for events of a child object sent on to a parent (EventTriggerListener implements
    /// all of them), delivered through ExecuteEvents.Execute.
    /// </summary>
    public interface IChildPointerEnterHandler : IEventSystemHandler
    {
        /// <summary>
        /// eventData.pEventReceiveObject is the child the pointer entered, and pPointData is the
        /// pointer event that child received.
        /// </summary>
        void OnChildPointerEnter(ChildEventData eventData);
    }

    public interface IChildPointerExitHandler : IEventSystemHandler
    {
        void OnChildPointerExit(ChildEventData eventData);
    }

    public interface IChildPointerDownHandler : IEventSystemHandler
    {
        void OnChildPointerDown(ChildEventData eventData);
    }

    public interface IChildPointerUpHandler : IEventSystemHandler
    {
        void OnChildPointerUp(ChildEventData eventData);
    }

    public interface IChildPointerClickHandler : IEventSystemHandler
    {
        void OnChildPointerClick(ChildEventData eventData);
    }

    public interface IChildBeginDragHandler : IEventSystemHandler
    {
        void OnChildBeginDrag(ChildEventData eventData);
    }

    public interface IChildInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnChildInitializePotentialDrag(ChildEventData eventData);
    }

    public interface IChildDragHandler : IEventSystemHandler
    {
        void OnChildDrag(ChildEventData eventData);
    }

    public interface IChildEndDragHandler : IEventSystemHandler
    {
        void OnChildEndDrag(ChildEventData eventData);
    }

    public interface IChildDropHandler : IEventSystemHandler
    {
        void OnChildDrop(ChildEventData eventData);
    }

    public interface IChildScrollHandler : IEventSystemHandler
    {
        void OnChildScroll(ChildEventData eventData);
    }

    public interface IChildUpdateSelectedHandler : IEventSystemHandler
    {
        /// <summary>
        /// No ChildEventData here, so the handler gets no pointer data for this event.
        /// </summary>
        void OnChildUpdateSelected(BaseEventData eventData);
    }

    public interface IChildSelectHandler : IEventSystemHandler
    {
        void OnChildSelect(BaseEventData eventData);
    }

    public interface IChildDeselectHandler : IEventSystemHandler
    {
        void OnChildDeselect(BaseEventData eventData);
    }

    public interface IChildMoveHandler : IEventSystemHandler
    {
        /// <summary>
        /// AxisEventData carries the navigation direction (moveDir) and the raw input vector
        /// (moveVector).
        /// </summary>
        void OnChildMove(AxisEventData eventData);
    }

    public interface IChildSubmitHandler : IEventSystemHandler
    {
        void OnChildSubmit(BaseEventData eventData);
    }

    public interface IChildCancelHandler : IEventSystemHandler
    {
        void OnChildCancel(BaseEventData eventData);
    }
}
