using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    public static class Tools
    {
        /// <summary>
        /// The plain Shadow effect on go. Outline derives from Shadow, so an Outline is skipped.
        /// With createIfMissing a Shadow is added when there is none, else null is returned.
        /// </summary>
        public static Shadow GetEffectShadow(GameObject go, bool createIfMissing)
        {
            Shadow[] shadows = go.GetComponents<Shadow>();
            for (int i = 0; i < shadows.Length; i++)
            {
                if (!(shadows[i] is Outline))
                {
                    return shadows[i];
                }
            }
            if (createIfMissing)
            {
                return go.AddComponent<Shadow>();
            }
            return null;
        }

        public static Outline GetEffectOutline(GameObject go, bool createIfMissing)
        {
            Outline outline = go.GetComponent<Outline>();
            if (outline == null && createIfMissing)
            {
                outline = go.AddComponent<Outline>();
            }
            return outline;
        }
    }
}
