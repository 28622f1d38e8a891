/// <summary>
/// One owned item of the player: its count (currencies, race items), a character's level, or a
/// gun's four stat levels (speed, nitro, acceleration, drift). Levels start at 1.
/// </summary>
public class ItemArchiveInfo
{
    public uint pItemId { get { return mItemId; } set { mItemId = value; } }
    private uint mItemId;
    public uint pCount { get { return mCount; } set { mCount = value; } }
    private uint mCount;
    public uint pCharacterLevel { get { return mCharacterLevel; } set { mCharacterLevel = value; } }
    private uint mCharacterLevel;
    public uint pLv_GunParam_1 { get { return mLv_GunParam_1; } set { mLv_GunParam_1 = value; } }
    private uint mLv_GunParam_1;
    public uint pLv_GunParam_2 { get { return mLv_GunParam_2; } set { mLv_GunParam_2 = value; } }
    private uint mLv_GunParam_2;
    public uint pLv_GunParam_3 { get { return mLv_GunParam_3; } set { mLv_GunParam_3 = value; } }
    private uint mLv_GunParam_3;
    public uint pLv_GunParam_4 { get { return mLv_GunParam_4; } set { mLv_GunParam_4 = value; } }
    private uint mLv_GunParam_4;
}
