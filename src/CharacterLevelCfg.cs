/// <summary>
/// One level of a character: pSkillOneValue is the host's max HP, pSkillThreeValue the value of the
/// third skill (a coin multiplier, or extra seconds).
/// </summary>
public class CharacterLevelCfg
{
    public uint pSkillOneValue { get { return mSkillOneValue; } set { mSkillOneValue = value; } }
    private uint mSkillOneValue;
    public float pSkillThreeValue { get { return mSkillThreeValue; } set { mSkillThreeValue = value; } }
    private float mSkillThreeValue;
}
