/// <summary>
/// Pet config. With its paired character (pCpId) in use, the pet adds pCpBuffParam times the base
/// stat of pCpBuffType.
/// </summary>
public class PetCfg
{
    public string pPrefabPath { get { return mPrefabPath; } set { mPrefabPath = value; } }
    private string mPrefabPath;
    public uint pCpId { get { return mCpId; } set { mCpId = value; } }
    private uint mCpId;
    public EPetBuffType pCpBuffType { get { return mCpBuffType; } set { mCpBuffType = value; } }
    private EPetBuffType mCpBuffType;
    public float pCpBuffParam { get { return mCpBuffParam; } set { mCpBuffParam = value; } }
    private float mCpBuffParam;
}
