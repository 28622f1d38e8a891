using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a track section: the sections to show while a racer is inside this one.
/// </summary>
public class SectionVision : MonoBehaviour
{
    public List<GameObject> VisibleSections = new List<GameObject>();
}
