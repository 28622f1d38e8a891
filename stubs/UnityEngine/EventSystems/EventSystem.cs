// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system (made lazily on
// first use) and the selected object. Input is delivered by the player stand-in through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        internal static EventSystem sCurrent;

        [System.NonSerialized]
        private GameObject mSelected;

        public static EventSystem current
        {
            get
            {
                if (sCurrent == null) sCurrent = new GameObject("EventSystem").AddComponent<EventSystem>();
                return sCurrent;
            }
            set { sCurrent = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return mSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            mSelected = selected;
        }
    }
}
