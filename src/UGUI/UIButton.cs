namespace UGUI
{
    /// <summary>
    /// A clickable control; clicks arrive through pEventListener.
    /// </summary>
    public class UIButton : UIControl
    {
    }
}
