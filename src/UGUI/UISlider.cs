using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// Wraps the UnityEngine.UI.Slider on the same game object, adding one if there is none.
    /// </summary>
    public class UISlider : UIControl
    {
        private Slider mSlider;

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
            get { return pSlider.maxValue; }
            set { pSlider.maxValue = value; }
        }

        /// <summary>
        /// Kept between the slider's minimum and pMaxValue, so set pMaxValue first.
        /// </summary>
        public float pValue
        {
            get { return pSlider.value; }
            set { pSlider.value = value; }
        }
    }
}
