namespace UGUI
{
    /// <summary>
    /// Base of system tip pages (what IUITipsFactory creates).
    /// </summary>
    public class UITipsPageCore : UIPageCore
    {
    }
}
