// Stand-in for Unity's UnityEngine.UI.Slider: a value kept between minValue and maxValue.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float mValue;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        public float value
        {
            get { return mValue; }
            set { mValue = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}
