using UnityEngine;
using UI;

/// <summary>
/// Gifts bought from the app store. Whether a gift was ever bought is kept in PlayerPrefs, one key
/// per gift: "GiftEverBuy_" + gift name (1 = bought).
/// </summary>
public class LogicGiftSystem
{
    private static LogicGiftSystem mInstance;
    public static LogicGiftSystem instance { get { if (mInstance == null) mInstance = new LogicGiftSystem(); return mInstance; } }

    private const string EVER_BUY_KEY = "GiftEverBuy_";

    public void ShowGiftPage(EGiftID gift1, EGiftID gift2)
    {
        UIPGift page = UIPageSystem.instance.CreateAndGetUIPage<UIPGift>();
        page.SetGift(gift1, gift2);
        page.AnimationShow();
    }

    public bool IsEverBuy(EGiftID gift)
    {
        return PlayerPrefs.GetInt(EVER_BUY_KEY + gift.ToString(), 0) != 0;
    }

    /// <summary>
    /// Asks the store for the gift. A paid gift is recorded as bought; a paid Revive also revives
    /// the host and clears the revive prompt flag; a paid Prop gives the four race items and the HUD
    /// shows their new counts. Returns whether it was paid.
    /// </summary>
    public bool BuyGift(EGiftID gift)
    {
        if (!StoreService.instance.Buy(gift))
        {
            return false;
        }

        PlayerPrefs.SetInt(EVER_BUY_KEY + gift.ToString(), 1);
        PlayerPrefs.Save();

        if (gift == EGiftID.Revive)
        {
            LogicGame.instance.pIsReLiveUI = false;
            LogicGame.instance.Relive();
        }
        else if (gift == EGiftID.Prop)
        {
            // Each race item, as many as a new player starts with.
            PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_NO2_ITEM_ID, (int)PlayerArchiveMgr.NEW_PLAYER_RACE_ITEM);
            PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID, (int)PlayerArchiveMgr.NEW_PLAYER_RACE_ITEM);
            PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID, (int)PlayerArchiveMgr.NEW_PLAYER_RACE_ITEM);
            PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID, (int)PlayerArchiveMgr.NEW_PLAYER_RACE_ITEM);
            UIPageSystem.instance.GetUIPage<UIPRaceMenu>().RefreshPropCnt();
        }

        return true;
    }
}
