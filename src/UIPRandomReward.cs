using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The random-reward card page that a won mission opens over the finish page. Only its close
/// button is used here: it hides the page.
/// </summary>
public class UIPRandomReward : UIPageCore
{
    private UIButton mBtnClose;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = UIPointerClick;
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnClose.pGameObject == go)
        {
            AnimationHide();
        }
    }
}
