// Stand-in for Unity's UnityEngine.GameObject: name, tag, layer, active state, components,
// Find / FindGameObjectsWithTag over the objects in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every object in the scene (prefab templates loaded by Resources are not in it).
        internal static readonly List<GameObject> sSceneObjects = new List<GameObject>();

        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mInScene;
        internal bool mDontDestroyOnLoad;
        private string mTag = "Untagged";
        private int mLayer;

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool rectTransform)
        {
            mName = name;
            mInScene = inScene;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.mGameObject = this;
            mTransform = t;
            mComponents.Add(t);
            if (inScene) sSceneObjects.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public string tag
        {
            get { return mTag; }
            // Any string is accepted as a tag in this stub, while Unity throws when the tag is not
            // defined in the tag manager.
            set { mTag = value; }
        }

        public int layer
        {
            get { return mLayer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                mLayer = value;
            }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf) return false;
                Transform p = mTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return mTag == tag;
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            SyncHierarchy();
        }

        // Brings every behaviour under this object in line with its active/enabled state
        // (Awake, OnEnable, OnDisable as Unity calls them).
        internal void SyncHierarchy()
        {
            foreach (Component c in mComponents.ToArray()) c.SyncState();
            foreach (Transform child in mTransform.mChildren.ToArray()) child.gameObject.SyncHierarchy();
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                foreach (Type need in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (need != null && GetComponent(need) == null) AddComponent(need);
                }
            }
            // A request for Transform returns the existing transform, where Unity refuses a second
            // Transform and returns null. A request for RectTransform replaces the Transform in
            // place, as Unity does.
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(mTransform is RectTransform)) ReplaceTransform(new RectTransform());
                return mTransform;
            }
            // Nothing checks DisallowMultipleComponent, so a second copy of such a type is added,
            // while Unity refuses it and returns null.
            Component comp = (Component)Activator.CreateInstance(componentType, true);
            comp.mGameObject = this;
            mComponents.Add(comp);
            MonoBehaviour mb = comp as MonoBehaviour;
            if (mb != null && mInScene) FrameLoop.Register(mb);
            comp.SyncState();
            return comp;
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = mTransform;
            t.mGameObject = this;
            t.CopyFrom(old);
            int index = mComponents.IndexOf(old);
            mComponents[index] = t;
            mTransform = t;
            if (old.mParent != null)
            {
                int sibling = old.mParent.mChildren.IndexOf(old);
                old.mParent.mChildren[sibling] = t;
            }
            foreach (Transform child in t.mChildren) child.mParent = t;
            old.mDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed) result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in mTransform.mChildren)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            result.AddRange(GetComponents<T>());
            foreach (Transform child in mTransform.mChildren) child.gameObject.CollectInChildren(result, includeInactive);
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in sSceneObjects)
                {
                    if (go.mName != first || !go.activeInHierarchy) continue;
                    if (fromRoot && go.transform.parent != null) continue;
                    Transform t = rest == null ? go.transform : go.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in sSceneObjects)
            {
                if (go.mName == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in sSceneObjects)
            {
                // An undefined tag gives an empty array here, while Unity throws for a tag that is
                // not defined in the tag manager.
                if (go.mTag == tag && go.activeInHierarchy) result.Add(go);
            }
            return result.ToArray();
        }

        // ---- destroy ----

        internal void DestroyNow()
        {
            if (mDestroyed) return;
            if (mTransform.mParent != null)
            {
                mTransform.mParent.mChildren.Remove(mTransform);
                mTransform.mParent = null;
            }
            DestroyTree();
        }

        private void DestroyTree()
        {
            foreach (Transform child in mTransform.mChildren.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in mComponents.ToArray()) c.OnRemoved();
            foreach (Component c in mComponents) c.mDestroyed = true;
            mDestroyed = true;
            sSceneObjects.Remove(this);
        }
    }
}
