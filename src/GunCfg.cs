/// <summary>
/// Gun (vehicle) config: the prefab of each form, and each racing stat as a level-1 value and a
/// growth rate per level (value = Init * (1 + Inc)^(level - 1)).
/// </summary>
public class GunCfg
{
    /// <summary>
    /// The three prefab paths are stored exactly as they appear in the Gun entry's PrefabCarPath,
    /// PrefabBoatPath and PrefabCraftPath attributes. ItemSystem does not check them at load time.
    /// </summary>
    public string pPrefabCarPath { get { return mPrefabCarPath; } set { mPrefabCarPath = value; } }
    private string mPrefabCarPath;
    public string pPrefabBoatPath { get { return mPrefabBoatPath; } set { mPrefabBoatPath = value; } }
    private string mPrefabBoatPath;
    public string pPrefabCraftPath { get { return mPrefabCraftPath; } set { mPrefabCraftPath = value; } }
    private string mPrefabCraftPath;

    /// <summary>
    /// Each stat is an _Init and _Inc pair that ItemSystem parses with the invariant culture, so
    /// the XML must use a dot as the decimal point. Under the formula above, Init 100 with Inc 0.1
    /// gives 100 at level 1 and 100 * 1.1^2 = 121 at level 3. Inc 0 keeps the stat flat at every
    /// level.
    /// </summary>
    public float pR_SpeedParam_Init { get { return mR_SpeedParam_Init; } set { mR_SpeedParam_Init = value; } }
    private float mR_SpeedParam_Init;
    public float pR_SpeedParam_Inc { get { return mR_SpeedParam_Inc; } set { mR_SpeedParam_Inc = value; } }
    private float mR_SpeedParam_Inc;
    public float pR_No2Param_Init { get { return mR_No2Param_Init; } set { mR_No2Param_Init = value; } }
    private float mR_No2Param_Init;
    public float pR_No2Param_Inc { get { return mR_No2Param_Inc; } set { mR_No2Param_Inc = value; } }
    private float mR_No2Param_Inc;
    public float pR_AccParam_Init { get { return mR_AccParam_Init; } set { mR_AccParam_Init = value; } }
    private float mR_AccParam_Init;
    public float pR_AccParam_Inc { get { return mR_AccParam_Inc; } set { mR_AccParam_Inc = value; } }
    private float mR_AccParam_Inc;
    public float pR_DriftParam_Init { get { return mR_DriftParam_Init; } set { mR_DriftParam_Init = value; } }
    private float mR_DriftParam_Init;
    public float pR_DriftParam_Inc { get { return mR_DriftParam_Inc; } set { mR_DriftParam_Inc = value; } }
    private float mR_DriftParam_Inc;
    /// <summary>
    /// A second drift value with its own Init and Inc, read from R_DriftParam_2_Init and
    /// R_DriftParam_2_Inc, so it can start and grow independently of the first drift pair.
    /// </summary>
    public float pR_DriftParam_2_Init { get { return mR_DriftParam_2_Init; } set { mR_DriftParam_2_Init = value; } }
    private float mR_DriftParam_2_Init;
    public float pR_DriftParam_2_Inc { get { return mR_DriftParam_2_Inc; } set { mR_DriftParam_2_Inc = value; } }
    private float mR_DriftParam_2_Inc;
}
