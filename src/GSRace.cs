/*
 * Game state for a running race. On activation it shows the race menu, initialises LogicGame and
 * picks background music from the mission item id. On deactivation it fades the music and deletes
 * the menu.
 */
using UnityEngine;

public class GSRace : GSBase{

    public const string STATE_NAME = "GSRace";

    public GSRace():base(STATE_NAME)
    {

    }

    protected override void OnActivate(string statePrev)
    {
        base.OnActivate(statePrev);

        UIPRaceMenu uiRaceMenu = UI.UIPageSystem.instance.CreateAndGetUIPage<UIPRaceMenu>();
        if(null != uiRaceMenu)
        {
            uiRaceMenu.Show();
        }

        LogicGame.instance.DoInit();

        // The music is chosen by the last digit of the item id, and every digit from 0 to 9 maps
        // to a track. For example, 1025 gives 5, which plays bgm3.
        uint otype = LogicGame.instance.pCurMissionInfo.pItemId % 10;
        if (otype == 1 || otype == 4 || otype == 6 || otype == 9)
        {
            AudioSystem.instance.pBGMusic.Play("bgm2");
        }
        else if (otype == 2 || otype == 5 || otype == 8)
        {
            AudioSystem.instance.pBGMusic.Play("bgm3");
        }
        else if (otype == 3 || otype == 7 || otype == 0)
        {
            AudioSystem.instance.pBGMusic.Play("bgm1");
        }
    }

    protected override void OnResume()
    {
        base.OnResume();
    }

    protected override void OnDeactivate(string stateNext)
    {
        base.OnDeactivate(stateNext);

        AudioSystem.instance.pBGMusic.Atom_StopFade();

        UIPRaceMenu uiRaceMenu = UI.UIPageSystem.instance.GetUIPage<UIPRaceMenu>();
        if (null != uiRaceMenu)
        {
            UI.UIPageSystem.instance.DeleteUIPage(uiRaceMenu);
        }
    }
}
