/// <summary>
/// Skill config: the bonus in percent is pParam_init * (1 + pParam_inc)^(level - 1).
/// </summary>
public class SkillCfg
{
    public float pParam_init { get { return mParam_init; } set { mParam_init = value; } }
    private float mParam_init;
    public float pParam_inc { get { return mParam_inc; } set { mParam_inc = value; } }
    private float mParam_inc;
}
