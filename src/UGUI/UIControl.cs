using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A control inside a page. Its event listener is the EventTriggerListener on its own game
    /// object, added on first use.
    /// </summary>
    public class UIControl : UIComponent
    {
        private EventTriggerListener mEventListener;

        public EventTriggerListener pEventListener
        {
            get
            {
                if (mEventListener == null)
                {
                    mEventListener = EventTriggerListener.Get(gameObject);
                }
                return mEventListener;
            }
        }
    }
}
