// Stand-in for Unity's UnityEngine.Canvas: the root of a UI tree; it holds its camera and order.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }
}
