/*
 * Two enumerations classify UI pages by role and by prefab kind; only the prefab kinds include
 * System.
 */
using UGUI;

namespace UI
{
    public enum EUIPageType
    {
        None = 0,
        Normal = 1,
        Menu = 2,
        Tips = 3,
    }

	public enum EUIPagePrefabType
	{
		UIPage	= 0,
		UIMenu	= 1,
		UITips  = 2,
		System  = 3,
	}
}
