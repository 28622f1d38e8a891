/*
 * Gives a control typed access to the Image on its own game object. pImage finds the Image or adds
 * one, then caches it. The sprite, type and preserve-aspect properties pass straight through to
 * that Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// Wraps the UnityEngine.UI.Image on the same game object, adding one if there is none.
    /// </summary>
    public class UIImage : UIControl
    {
        private Image mImage;

        public Image pImage
        {
            get
            {
                // A destroyed Image compares equal to null in Unity, so the lookup runs again and
                // may add a new Image.
                if (mImage == null)
                {
                    mImage = GetComponent<Image>();
                    if (mImage == null)
                    {
                        mImage = gameObject.AddComponent<Image>();
                    }
                }
                return mImage;
            }
        }

        public Sprite pSprite
        {
            get { return pImage.sprite; }
            set { pImage.sprite = value; }
        }

        public Image.Type pType
        {
            get { return pImage.type; }
            set { pImage.type = value; }
        }

        public bool pPreserveAspect
        {
            get { return pImage.preserveAspect; }
            set { pImage.preserveAspect = value; }
        }
    }
}
