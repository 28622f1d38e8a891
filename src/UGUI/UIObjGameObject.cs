using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A page's game object, as handed over in CreatePageCoreData.
    /// </summary>
    public class UIObjGameObject
    {
        private GameObject mGameObject;

        public UIObjGameObject(GameObject go)
        {
            mGameObject = go;
        }
    }
}
