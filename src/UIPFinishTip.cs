using UnityEngine;
using UGUI;
using UI;

/// <summary>
/// The win or lose tip that shows when a race ends, before the finish page. It hides itself after
/// SHOW_TIME seconds.
/// </summary>
public class UIPFinishTip : UIPageCore
{
    private const float SHOW_TIME = 3f;

    private UIImage mImgWin;
    private UIImage mImgLose;
    private float mShowTime;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mImgWin = GetChildCtrl<UIImage>("ImgWin");
        mImgLose = GetChildCtrl<UIImage>("ImgLose");
    }

    public void ShowWinOrLose(bool win)
    {
        if (win)
        {
            mImgWin.Show();
            mImgLose.Hide();
        }
        else
        {
            mImgWin.Hide();
            mImgLose.Show();
        }
        mShowTime = SHOW_TIME;
    }

    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);
        mShowTime -= deltaTime;
        if (mShowTime <= 0)
        {
            Hide();
        }
    }
}
