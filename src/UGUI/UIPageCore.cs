using UnityEngine;
using UnityEngine.Events;

namespace UGUI
{
    /// <summary>
    /// Base of every page. The page system calls OnCreateChild once after the page is made,
    /// OnTick each frame while the page is visible; Show/AnimationShow call OnShow and
    /// Hide/AnimationHide call OnHide.
    /// </summary>
    public class UIPageCore : UIComponent
    {
        protected virtual void OnCreateChild()
        {
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnTick(float deltaTime)
        {
        }

        internal void DoCreateChild()
        {
            OnCreateChild();
        }

        internal void DoTick(float deltaTime)
        {
            OnTick(deltaTime);
        }

        public override void Show()
        {
            base.Show();
            Debug.Log("[UI] show " + GetType().Name);
            OnShow();
        }

        public override void Hide()
        {
            base.Hide();
            Debug.Log("[UI] hide " + GetType().Name);
            OnHide();
        }

        /// <summary>
        /// Finds the child at path ("A/B/C") under this page and returns its T control, adding T
        /// when the object is there without one. With deepSearch, a path not found from the page
        /// is looked for by its last name among all the page's descendants. Null when not found.
        /// </summary>
        public T GetChildCtrl<T>(string path, bool deepSearch = false) where T : UIControl
        {
            Transform child = transform.Find(path);
            if (child == null && deepSearch)
            {
                string[] names = path.Split('/');
                child = FindDescendant(transform, names[names.Length - 1]);
            }
            if (child == null)
            {
                return null;
            }
            T ctrl = child.GetComponent<T>();
            if (ctrl == null)
            {
                ctrl = child.gameObject.AddComponent<T>();
            }
            return ctrl;
        }

        private static Transform FindDescendant(Transform root, string name)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
