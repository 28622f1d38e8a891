// Stand-in for Unity's UnityEngine.Object, Component and Behaviour: names, "destroyed means null"
// comparison, Instantiate (deep copy), Destroy (deferred to frame end), DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId = 1;

        internal string mName = "";
        internal bool mDestroyed;
        private readonly int mInstanceId;

        public Object()
        {
            mInstanceId = sNextId++;
        }

        public string name
        {
            get
            {
                Component comp = this as Component;
                if (comp != null && comp.mGameObject != null) return comp.mGameObject.mName;
                return mName;
            }
            set
            {
                Component comp = this as Component;
                if (comp != null && comp.mGameObject != null) comp.mGameObject.mName = value;
                else mName = value;
            }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        private static bool IsAlive(Object o)
        {
            return !o.mDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (yNull) return !IsAlive(x);
            if (xNull) return !IsAlive(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !((object)exists == null) && IsAlive(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go != null) return Cloner.CloneGameObject(go, null, false);
            Component comp = original as Component;
            if (comp != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                Cloner.CloneGameObject(comp.gameObject, map, false);
                return map[comp];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.mName = original.mName + "(Clone)";
            copy.mDestroyed = false;
            return copy;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.mDestroyed) return;
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            FrameLoop.ScheduleDestroy(obj, t);
        }

        private static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if ((object)comp != null) go = comp.mGameObject;
            return (object)go != null && !go.mInScene;
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.mDestroyed) return;
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyNow();
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                comp.DestroyNow(true);
                return;
            }
            obj.mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null)
            {
                Component comp = target as Component;
                if ((object)comp != null) go = comp.gameObject;
            }
            if ((object)go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.mDontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in GameObject.sSceneObjects.ToArray())
            {
                // With T set to Object (or any other type GameObject derives from), this branch
                // returns only active GameObjects and none of their components, while Unity's
                // FindObjectsOfType<Object>() also returns the components on those objects.
                if (typeof(T) == typeof(GameObject) || typeof(T).IsAssignableFrom(typeof(GameObject)))
                {
                    if (go.activeInHierarchy && go is T) result.Add(go as T);
                    continue;
                }
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents)
                {
                    T tc = c as T;
                    if (tc == null) continue;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    result.Add(tc);
                }
            }
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        // Member values a stand-in prefab file set on this (template) component.
        [NonSerialized]
        internal List<KeyValuePair<System.Reflection.MemberInfo, object>> mPrefabValues;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        public bool CompareTag(string tag)
        {
            return mGameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        // Lifecycle hooks for MonoBehaviour; plain components have none.
        internal virtual void SyncState()
        {
        }

        internal virtual void OnRemoved()
        {
        }

        internal void DestroyNow(bool detach)
        {
            if (mDestroyed) return;
            OnRemoved();
            mDestroyed = true;
            if (detach && mGameObject != null) mGameObject.mComponents.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                SyncState();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }
}
