// Stand-in for Unity's UnityEngine.UI.Shadow and Outline effects: they hold their color and distance.
namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class Outline : Shadow
    {
    }
}
