using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a track section (tagged "TSectionVision"): shows or hides the section's content, its child
/// objects. The section object itself stays active, so its trigger keeps working.
/// </summary>
public class SectionBehaviour : MonoBehaviour
{
    private List<GameObject> mContents = new List<GameObject>();
    private bool mVisible = true;

    public void DoInit()
    {
        mContents.Clear();
        for (int i = 0; i < transform.childCount; ++i)
        {
            mContents.Add(transform.GetChild(i).gameObject);
        }
        mVisible = true;
    }

    public void SetAllVisible(bool visible)
    {
        if (mVisible == visible)
        {
            return;
        }
        mVisible = visible;
        for (int i = 0; i < mContents.Count; ++i)
        {
            if (mContents[i] != null)
            {
                mContents[i].SetActive(visible);
            }
        }
    }
}
