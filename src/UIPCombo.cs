using UnityEngine;
using UGUI;
using UI;

/// <summary>
/// The combo banner of the race: the action that began or added to the combo and the combo
/// count. LogicGame hides it when the combo ends.
/// </summary>
public class UIPCombo : UIPageCore
{
    private UIText mTxtAction;
    private UIText mTxtCount;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtAction = GetChildCtrl<UIText>("TxtAction");
        mTxtCount = GetChildCtrl<UIText>("TxtCount");
    }

    /// <summary>
    /// A combo begins: only the action shows, with no count yet.
    /// </summary>
    public void ShowAction(string actionName)
    {
        mTxtAction.pText = actionName;
        mTxtCount.Hide();
        if (!pVisible)
        {
            Show();
        }
    }

    public void ShowCombo(string actionName, uint count)
    {
        mTxtAction.pText = actionName;
        mTxtCount.pText = "x" + count;
        mTxtCount.Show();
        if (!pVisible)
        {
            Show();
        }
    }
}
