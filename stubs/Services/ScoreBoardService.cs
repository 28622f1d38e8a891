// Stand-in for the online score board. An upload is logged; nothing is sent.
using UnityEngine;

public class ScoreBoardService
{
    private static ScoreBoardService mInstance;
    public static ScoreBoardService instance { get { if (mInstance == null) mInstance = new ScoreBoardService(); return mInstance; } }

    public void Upload(int mapId, uint score)
    {
        Debug.Log("[ScoreBoard stand-in] Upload map " + mapId + " score " + score);
    }
}
