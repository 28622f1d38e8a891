/*
 * Tween play direction as a signed integer: negative reverses, positive plays forward, and zero
 * toggles.
 */
namespace UGUI.Tween
{
    public enum Direction : int
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
