/// <summary>
/// The race's cache of reusable GameObjects. Nothing in this part of the game puts an object in
/// it, so DoUpdate has no lifetime to count down and DoDestroy nothing to destroy.
/// </summary>
public class LogicGOCache
{
    private static LogicGOCache mInstance;
    public static LogicGOCache instance { get { if (mInstance == null) mInstance = new LogicGOCache(); return mInstance; } }

    public void DoUpdate(float deltaTime)
    {
    }

    public void DoDestroy(bool all)
    {
    }
}
