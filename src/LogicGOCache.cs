using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps GameObjects loaded from Resources for reuse. Get hands out an idle object of that path
/// (or instantiates a new one); Release, or the end of its lifetime counted down by DoUpdate, puts
/// it back hidden. DoDestroy(false) destroys the objects in use and keeps the idle ones;
/// DoDestroy(true) destroys every object and empties the cache. Objects that a scene load
/// destroyed are dropped.
/// </summary>
public class LogicGOCache
{
    private static LogicGOCache mInstance;
    public static LogicGOCache instance { get { if (mInstance == null) mInstance = new LogicGOCache(); return mInstance; } }

    private List<GOInfo> mInfos = new List<GOInfo>();

    public GameObject Get(string path, float lifeTime)
    {
        GOInfo info = null;
        for (int i = 0; i < mInfos.Count; ++i)
        {
            if (!mInfos[i].pInUse && mInfos[i].pPath == path && mInfos[i].pGameObject != null)
            {
                info = mInfos[i];
                break;
            }
        }

        if (info == null)
        {
            info = new GOInfo();
            info.pPath = path;
            info.pGameObject = GameObject.Instantiate(Resources.Load(path)) as GameObject;
            mInfos.Add(info);
        }

        info.pInUse = true;
        info.pLifeTime = lifeTime;
        info.pGameObject.SetActive(true);
        return info.pGameObject;
    }

    public void Release(GameObject go)
    {
        for (int i = 0; i < mInfos.Count; ++i)
        {
            if (mInfos[i].pGameObject == go)
            {
                ReleaseInfo(mInfos[i]);
                return;
            }
        }
    }

    public void DoUpdate(float deltaTime)
    {
        for (int i = mInfos.Count - 1; i >= 0; --i)
        {
            GOInfo info = mInfos[i];
            if (info.pGameObject == null)
            {
                mInfos.RemoveAt(i);
                continue;
            }

            if (info.pInUse && info.pLifeTime > 0)
            {
                info.pLifeTime -= deltaTime;
                if (info.pLifeTime <= 0)
                {
                    ReleaseInfo(info);
                }
            }
        }
    }

    public void DoDestroy(bool all)
    {
        for (int i = mInfos.Count - 1; i >= 0; --i)
        {
            GOInfo info = mInfos[i];
            if (all || info.pInUse || info.pGameObject == null)
            {
                if (info.pGameObject != null)
                {
                    GameObject.Destroy(info.pGameObject);
                }
                mInfos.RemoveAt(i);
            }
        }
    }

    private void ReleaseInfo(GOInfo info)
    {
        info.pInUse = false;
        info.pLifeTime = 0;
        info.pGameObject.SetActive(false);
    }
}
