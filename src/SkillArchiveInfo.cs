/// <summary>
/// The player's level of one skill; 0 is not learned.
/// </summary>
public class SkillArchiveInfo
{
    public uint pLvl { get { return mLvl; } set { mLvl = value; } }
    private uint mLvl;
}
