using System;
using UnityEngine;

/// <summary>
/// Purchases paid with the game's own currency.
/// </summary>
public class LogicBuySystem
{
    private static LogicBuySystem mInstance;
    public static LogicBuySystem instance { get { if (mInstance == null) mInstance = new LogicBuySystem(); return mInstance; } }

    /// <summary>
    /// A revive costs (1 + reliveCnt) * 10 diamonds, the price ShowReLive shows. Only diamonds pay
    /// for it. The diamonds are taken from the archive and saved.
    /// </summary>
    public EPayResultCode BuyReLive(EPayType payType, uint reliveCnt, Action<EPayResultCode> callback)
    {
        EPayResultCode result;
        uint cost = (1 + reliveCnt) * 10;
        if (payType != EPayType.Diamond)
        {
            result = EPayResultCode.PC_INVALID_PAY_TYPE;
        }
        else if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pDiamond < cost)
        {
            result = EPayResultCode.PC_NOT_ENOUGH_MONEY;
        }
        else
        {
            PlayerArchiveMgr.instance.UpdateDiamond(-(int)cost, true);
            result = EPayResultCode.PC_SUCCESS;
        }

        Debug.Log("BuyReLive: " + payType + " cost " + cost + " -> " + result);
        if (callback != null)
        {
            callback(result);
        }

        return result;
    }
}
