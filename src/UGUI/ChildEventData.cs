using UnityEngine;
using UnityEngine.EventSystems;

namespace UGUI
{
    /// <summary>
    /// A pointer event that happened on a child, sent on to a parent: the pointer data and the
    /// child object that received it.
    /// </summary>
    public class ChildEventData : BaseEventData
    {
        private PointerEventData mPointData;
        private GameObject mEventReceiveObject;

        public ChildEventData(EventSystem eventSystem, PointerEventData pointData, GameObject eventReceiveObject)
            : base(eventSystem)
        {
            mPointData = pointData;
            mEventReceiveObject = eventReceiveObject;
        }

        public PointerEventData pPointData
        {
            get { return mPointData; }
        }

        public GameObject pEventReceiveObject
        {
            get { return mEventReceiveObject; }
        }
    }
}
