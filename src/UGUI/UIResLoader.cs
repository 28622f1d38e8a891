using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A loaded UI resource.
    /// </summary>
    public class UIResObject
    {
        private Object mObject;

        public UIResObject(Object obj)
        {
            mObject = obj;
        }

        public Object GetObject()
        {
            return mObject;
        }
    }

    public class UIResLoader
    {
        /// <summary>
        /// Loads the sprite at the Resources path.
        /// </summary>
        public static UIResObject LoadSprite(string path)
        {
            return new UIResObject(Resources.Load<Sprite>(path));
        }
    }
}
