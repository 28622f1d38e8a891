/// <summary>
/// Lazily created singleton holding the guide state, which starts as None.
/// </summary>
public class UIGuideSystem
{
    private static UIGuideSystem mInstance;
    public static UIGuideSystem instance { get { if (mInstance == null) mInstance = new UIGuideSystem(); return mInstance; } }

    private GuideState mGuideState = GuideState.None;
    public GuideState pGuideState { get { return mGuideState; } set { mGuideState = value; } }
}
