using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// The root that 2D pages hang under, with the camera that renders them. Its game object
    /// is kept across scene loads.
    /// </summary>
    public class UIPageRoot : MonoBehaviour
    {
        private Camera mCamera;

        public Camera pCamera
        {
            get { return mCamera; }
        }

        /// <summary>
        /// An orthographic camera 100 in front of the root, one unit a pixel, so a screen point
        /// lands on the pages' plane at its offset from the screen centre, as on a canvas.
        /// </summary>
        internal void Init()
        {
            GameObject cameraObj = new GameObject("Camera");
            cameraObj.transform.SetParent(transform, false);
            cameraObj.transform.localPosition = new Vector3(0f, 0f, -100f);
            mCamera = cameraObj.AddComponent<Camera>();
            mCamera.orthographic = true;
            mCamera.orthographicSize = Screen.height * 0.5f;
        }
    }

    /// <summary>
    /// The UI kit's page plumbing: the 2D page root, and making and deleting pages from their
    /// prefabs. The notify (the game's page system) is told before a page is deleted.
    /// </summary>
    public class UISystem
    {
        private static UIPageRoot m2DCameraPageRoot;
        private static IUISystemNotify mNotify;

        /// <summary>
        /// Made on first use (and again if it was destroyed).
        /// </summary>
        public static UIPageRoot Get2DCameraPageRoot()
        {
            if (m2DCameraPageRoot == null)
            {
                GameObject rootObj = new GameObject("UI2DCameraPageRoot");
                Object.DontDestroyOnLoad(rootObj);
                m2DCameraPageRoot = rootObj.AddComponent<UIPageRoot>();
                m2DCameraPageRoot.Init();
            }
            return m2DCameraPageRoot;
        }

        public static void SetNotify(IUISystemNotify notify)
        {
            mNotify = notify;
        }

        /// <summary>
        /// Instantiates the prefab at prefabPath under the 2D page root, names it pageName, adds
        /// T to its root unless the prefab holds it, runs notify's before-init callback and then
        /// OnCreateChild, and leaves the page hidden.
        /// </summary>
        public static CreatePageCoreData<T> CreatePage<T>(string prefabPath, string pageName, CreatePageNotify notify) where T : UIPageCore
        {
            GameObject pageObj = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
            pageObj.name = pageName;
            pageObj.transform.SetParent(Get2DCameraPageRoot().transform, false);
            T page = pageObj.GetComponent<T>();
            if (page == null)
            {
                page = pageObj.AddComponent<T>();
            }
            if (notify != null)
            {
                notify.InvokeOnBeforeInitPage(page);
            }
            page.DoCreateChild();
            pageObj.SetActive(false);
            return new CreatePageCoreData<T>(new UIObjGameObject(pageObj), page);
        }

        public static void DeletePage(UIPageCore page)
        {
            if (mNotify != null)
            {
                mNotify.OnBeforePageDelete(page);
            }
            Object.Destroy(page.gameObject);
        }
    }
}
