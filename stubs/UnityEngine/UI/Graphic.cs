// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, Text): they hold what would be drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        /// <summary>
        /// Only Simple and Sliced are declared; Unity's Image.Type also has Tiled and Filled.
        /// </summary>
        public enum Type
        {
            Simple = 0,
            Sliced = 1
        }

        private float mFillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
    }
}
