using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
    /// <summary>
    /// Wraps the UnityEngine.UI.Text on the same game object, adding one if there is none.
    /// Shadow and outline are the Shadow / Outline effects on that object.
    /// </summary>
    public class UIText : UIControl
    {
        private Text mText;

        public Text pTextComponent
        {
            get
            {
                if (mText == null)
                {
                    mText = GetComponent<Text>();
                    if (mText == null)
                    {
                        mText = gameObject.AddComponent<Text>();
                    }
                }
                return mText;
            }
        }

        public string pText
        {
            get { return pTextComponent.text; }
            set { pTextComponent.text = value; }
        }

        /// <summary>
        /// The text as a number; a text that is not a number reads as 0.
        /// </summary>
        public uint pTextUInt
        {
            get
            {
                uint value;
                uint.TryParse(pText, out value);
                return value;
            }
            set { pText = value.ToString(); }
        }

        public Color pColor
        {
            get { return pTextComponent.color; }
            set { pTextComponent.color = value; }
        }

        public Font pFont
        {
            get { return pTextComponent.font; }
            set { pTextComponent.font = value; }
        }

        public int pFontSize
        {
            get { return pTextComponent.fontSize; }
            set { pTextComponent.fontSize = value; }
        }

        public FontStyle pFontStyle
        {
            get { return pTextComponent.fontStyle; }
            set { pTextComponent.fontStyle = value; }
        }

        public void SetShadow(Color color, Vector2 distance)
        {
            Shadow shadow = Tools.GetEffectShadow(gameObject, true);
            shadow.effectColor = color;
            shadow.effectDistance = distance;
        }

        /// <summary>
        /// Removes the shadow effect at once, so it is gone before the frame ends.
        /// </summary>
        public void ClearShadow()
        {
            Shadow shadow = Tools.GetEffectShadow(gameObject, false);
            if (shadow != null)
            {
                DestroyImmediate(shadow);
            }
        }

        public void SetOutline(Color color, Vector2 distance)
        {
            Outline outline = Tools.GetEffectOutline(gameObject, true);
            outline.effectColor = color;
            outline.effectDistance = distance;
        }

        public void ClearOutline()
        {
            Outline outline = Tools.GetEffectOutline(gameObject, false);
            if (outline != null)
            {
                DestroyImmediate(outline);
            }
        }
    }
}
