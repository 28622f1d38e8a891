using UGUI;

namespace UI
{
    /// <summary>
    /// Receives the button pressed in a system message dialog.
    /// </summary>
    public interface ISysMsgDlg
    {
        bool OnSysMsgDlg(UIPageCore page, int msgID, int btnID, object userData);
    }
}
