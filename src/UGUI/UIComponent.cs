using UnityEngine;
using UnityEngine.Events;

namespace UGUI
{
    /// <summary>
    /// Common base of pages and controls. Visibility is the game object's own active flag.
    /// The animated forms show and hide at once (no animation is played) and AnimationHide then
    /// calls its callback, so code waiting on the callback also runs while the game is paused.
    /// </summary>
    public class UIComponent : MonoBehaviour
    {
        private RectTransform mRectTransform;

        public bool pVisible
        {
            get { return gameObject.activeSelf; }
        }

        public RectTransform pRectTransform
        {
            get
            {
                if (mRectTransform == null)
                {
                    mRectTransform = transform as RectTransform;
                }
                return mRectTransform;
            }
        }

        public GameObject pGameObject
        {
            get { return gameObject; }
        }

        public Transform pParent
        {
            get { return transform.parent; }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void AnimationShow()
        {
            Show();
        }

        public virtual void AnimationHide(UnityAction<UIComponent> onFinish = null)
        {
            Hide();
            if (onFinish != null)
            {
                onFinish(this);
            }
        }
    }
}
