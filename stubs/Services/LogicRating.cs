// Stand-in for the app store's rating prompt. The prompt is logged; nothing is rated.
using UnityEngine;

public class LogicRating
{
    private static LogicRating mInstance;
    public static LogicRating instance { get { if (mInstance == null) mInstance = new LogicRating(); return mInstance; } }

    /// <summary>How many times the prompt may pop in all.</summary>
    public const uint POP_LIMIT = 3;
    /// <summary>The first mission id at which the prompt may pop.</summary>
    public const uint POP_MISSION = 5;

    private bool mIsPopOnce;
    public bool pIsPopOnce { get { return mIsPopOnce; } set { mIsPopOnce = value; } }

    public void PopRatingDialog()
    {
        Debug.Log("[Rating stand-in] PopRatingDialog: rating prompt shown, nothing rated");
    }
}
