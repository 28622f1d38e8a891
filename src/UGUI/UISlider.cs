using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// Wraps the UnityEngine.UI.Slider on the same game object, adding one if there is none.
    /// The Slider keeps its 0..1 range and shows pValue / pMaxValue.
    /// </summary>
    public class UISlider : UIControl
    {
        private Slider mSlider;
        private float mValue = 0f;
        private float mMaxValue = 1f;

        public Slider pSlider
        {
            get
            {
                if (mSlider == null)
                {
                    mSlider = GetComponent<Slider>();
                    if (mSlider == null)
                    {
                        mSlider = gameObject.AddComponent<Slider>();
                    }
                }
                return mSlider;
            }
        }

        public float pMaxValue
        {
            get { return mMaxValue; }
            set
            {
                mMaxValue = value;
                Refresh();
            }
        }

        public float pValue
        {
            get { return mValue; }
            set
            {
                mValue = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            pSlider.value = mMaxValue > 0f ? UnityEngine.Mathf.Clamp01(mValue / mMaxValue) : 0f;
        }
    }
}
