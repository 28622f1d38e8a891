/// <summary>
/// One entry of the item config (Config/Item.xml). Every item has an id, an icon and a name; the
/// config of its kind (mission, gun, character, pet or skill) is set and the others stay null.
/// </summary>
public class ItemInfo
{
    public uint pItemId { get { return mItemId; } set { mItemId = value; } }
    private uint mItemId;
    public string pIconPath { get { return mIconPath; } set { mIconPath = value; } }
    private string mIconPath;
    public string pRealName { get { return mRealName; } set { mRealName = value; } }
    private string mRealName;

    public MissionCfg pMissionCfg { get { return mMissionCfg; } set { mMissionCfg = value; } }
    private MissionCfg mMissionCfg;
    public GunCfg pGunCfg { get { return mGunCfg; } set { mGunCfg = value; } }
    private GunCfg mGunCfg;
    public CharacterCfg pCharacterCfg { get { return mCharacterCfg; } set { mCharacterCfg = value; } }
    private CharacterCfg mCharacterCfg;
    public PetCfg pPetCfg { get { return mPetCfg; } set { mPetCfg = value; } }
    private PetCfg mPetCfg;
    public SkillCfg pSkillCfg { get { return mSkillCfg; } set { mSkillCfg = value; } }
    private SkillCfg mSkillCfg;
}
