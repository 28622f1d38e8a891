using UnityEngine;

/// <summary>
/// One GameObject held by LogicGOCache: the path it was loaded from, whether it is in use, and
/// the time left before it goes back to the cache (0 or less: until released).
/// </summary>
public class GOInfo
{
    public string pPath;
    public GameObject pGameObject;
    public bool pInUse;
    public float pLifeTime;
}
