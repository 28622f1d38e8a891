// Stand-in for the app store's in-app purchases (real-money gifts). A purchase answers unpaid;
// only a test's own call to SetPaidForTest(true) makes it answer paid.
using UnityEngine;

public class StoreService
{
    private static StoreService mInstance;
    public static StoreService instance { get { if (mInstance == null) mInstance = new StoreService(); return mInstance; } }

    private bool mPaidForTest;

    public void SetPaidForTest(bool paid)
    {
        mPaidForTest = paid;
    }

    public bool Buy(EGiftID gift)
    {
        Debug.Log("[Store stand-in] Buy " + gift + ": " + (mPaidForTest ? "paid" : "unpaid"));
        return mPaidForTest;
    }
}
