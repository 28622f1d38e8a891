/*
 * Collects the font, size, style, color, shadow and outline of a Unity Text as optional attributes
 * and replays them onto an XMObject_Text's control. SetFromText reads the component and any shadow
 * or outline effect on its game object. CreateFromOther merges three styles attribute by
 * attribute, and the first style with a value wins. SetToText writes back only the specified plain
 * attributes but always either sets or clears the two effects.
 */
namespace UGUI.XM
{
	using Text = UnityEngine.UI.Text;
	using Font = UnityEngine.Font;
	using FontStyle = UnityEngine.FontStyle;
	using Color = UnityEngine.Color;
	using Vector2 = UnityEngine.Vector2;

	//-----------------------------------------------------------------------
	//					XMTextStyle
	//-----------------------------------------------------------------------
	public class XMTextStyle
	{
		public XMTextStyle()
		{
			mFont = null;
			mFontSize = null;
			mFontStyle = null;
			mColor = null;
			mShadow = null;
			mOutline = null;
		}
		public static bool IsNullOrEmpty(XMTextStyle style)
		{
			return (style == null || style.IsEmpty()) ? true : false;
		}
		public bool IsEmpty()
		{
			// A shadow or outline holder counts as content even when its use flag is false.
			return (mFontSize == null && mFontStyle == null && mFont == null && mColor == null && mShadow == null && mOutline == null)? true : false;
		}
		public int pFontSize
		{
			set
			{
				if (mFontSize == null)
				{
					// The placeholder 0 is overwritten at once; the holder marks the size as
					// specified.
					mFontSize = new XMSInt(0);
				}
				mFontSize.pValue = value;
			}
		}
		public FontStyle pFontStyle
		{
			set
			{
				if (mFontStyle == null)
				{
					mFontStyle = new XMSFontStyle(FontStyle.Normal);
				}
				mFontStyle.pValue = value;
			}
		}
		/// <summary>
		/// pFont and pFontName share one holder, so setting either marks the font as specified and
		/// keeps the other field's existing value.
		/// </summary>
		public Font pFont
		{
			set
			{
				if (mFont == null)
				{
					mFont = new XMSFont((Font)null);
				}
				mFont.pFont = value;
			}
		}
		public string pFontName
		{
			set
			{
				if (mFont == null)
				{
					mFont = new XMSFont(string.Empty);
				}
				mFont.pFontName = value;
			}
		}
		public Color pColor
		{
			set
			{
				if (mColor == null)
				{
					mColor = new XMSColor(Color.clear);
				}
				mColor.pValue = value;
			}
		}
		private void MakeSureCreateShadow()
		{
			if (mShadow == null)
			{
				// A new shadow starts unused, with a clear color and an offset of (1, -1), so
				// setting only its color or distance does not turn it on.
				mShadow = new XMSUseEffect(false, Color.clear, new Vector2(1.0f, -1.0f));
			}
		}
		public bool pUseShadow
		{
			set
			{
				MakeSureCreateShadow();
				mShadow.pUse = value;
			}
		}
		public Color pShadowColor
		{
			set
			{
				MakeSureCreateShadow();
				mShadow.pColor = value;
			}
		}
		public Vector2 pShadowDistance
		{
			set
			{
				MakeSureCreateShadow();
				mShadow.pDistance = value;
			}
		}
		private void MakeSureCreateOutline()
		{
			if (mOutline == null)
			{
				// Same defaults as the shadow; only pUseOutline switches the outline on.
				mOutline = new XMSUseEffect(false, Color.clear, new Vector2(1.0f, -1.0f));
			}
		}
		public bool pUseOutline
		{
			set
			{
				MakeSureCreateOutline();
				mOutline.pUse = value;
			}
		}
		public Color pOutlineColor
		{
			set
			{
				MakeSureCreateOutline();
				mOutline.pColor = value;
			}
		}
		public Vector2 pOutlineDistance
		{
			set
			{
				MakeSureCreateOutline();
				mOutline.pDistance = value;
			}
		}
		public static XMTextStyle CreateFromText(Text text)
		{
			if (text == null) return null;

			XMTextStyle xmsText = new XMTextStyle();
			xmsText.SetFromText(text);
			return xmsText;
		}
		// Text显示属性
		public void SetFromText(Text text)
		{
			pFont = text.font;
			pFontSize = text.fontSize;
			pFontStyle = text.fontStyle;
			pColor = text.color;
			// The effect is read only when the helper returns one. pUseShadow is then set true
			// because the component's presence is what the style records.
			UnityEngine.UI.Shadow shadow = Tools.GetEffectShadow(text.gameObject, false);
			if (shadow != null)
			{
				pUseShadow = true;
				pShadowColor = shadow.effectColor;
				pShadowDistance = shadow.effectDistance;
			}
			UnityEngine.UI.Outline outline = Tools.GetEffectOutline(text.gameObject, false);
			if (outline != null)
			{
				pUseOutline = true;
				pOutlineColor = outline.effectColor;
				pOutlineDistance = outline.effectDistance;
			}
		}
		public void SetToText(XMObject_Text xmText)
		{
			// Nothing here checks xmText or its control for null, so both must be non-null.
			UIText uitext = xmText.pCtrlText;
			if (mFont != null)
			{
				// Only the Font reference in the holder is applied here, not pFontName.
				uitext.pFont = mFont.pFont;
			}
			if (mFontSize != null)
			{
				uitext.pFontSize = mFontSize.pValue;
			}
			if (mFontStyle != null)
			{
				uitext.pFontStyle = mFontStyle.pValue;
			}
			if (mColor != null)
			{
				uitext.pColor = mColor.pValue;
			}
			// Unlike the plain attributes, a missing or unused shadow clears any shadow on the
			// control instead of leaving it in place.
			if (mShadow != null && mShadow.pUse)
			{
				uitext.SetShadow(mShadow.pColor, mShadow.pDistance);
			}
			else
			{
				uitext.ClearShadow();
			}
			if (mOutline != null && mOutline.pUse)
			{
				uitext.SetOutline(mOutline.pColor, mOutline.pDistance);
			}
			else
			{
				uitext.ClearOutline();
			}
		}

		private static XMSFont GetFont(XMTextStyle style)
		{
			return style != null ? style.mFont : null;
		}
		private static XMSInt GetFontSize(XMTextStyle style)
		{
			return style != null ? style.mFontSize : null;
		}
		private static XMSFontStyle GetFontStyle(XMTextStyle style)
		{
			return style != null ? style.mFontStyle : null;
		}
		private static XMSColor GetColor(XMTextStyle style)
		{
			return style != null ? style.mColor : null;
		}
		private static XMSUseEffect GetShadow(XMTextStyle style)
		{
			return style != null ? style.mShadow : null;
		}
		private static XMSUseEffect GetOutline(XMTextStyle style)
		{
			return style != null ? style.mOutline : null;
		}
		public static XMTextStyle CreateFromOther(XMTextStyle style1, XMTextStyle style2, XMTextStyle style3)
		{
			XMTextStyle xmsText = new XMTextStyle();
			{
				xmsText.mFont = XMStyleAttrBase.CloneTheBest<XMSFont>(GetFont(style1), GetFont(style2), GetFont(style3));
				xmsText.mFontSize = XMStyleAttrBase.CloneTheBest<XMSInt>(GetFontSize(style1), GetFontSize(style2), GetFontSize(style3));
				xmsText.mFontStyle = XMStyleAttrBase.CloneTheBest<XMSFontStyle>(GetFontStyle(style1), GetFontStyle(style2), GetFontStyle(style3));
				xmsText.mColor = XMStyleAttrBase.CloneTheBest<XMSColor>(GetColor(style1), GetColor(style2), GetColor(style3));
				// Shadow and outline are each chosen as a whole holder, so the use flag, color and
				// distance all come from the same source style.
				xmsText.mShadow = XMStyleAttrBase.CloneTheBest<XMSUseEffect>(GetShadow(style1), GetShadow(style2), GetShadow(style3));
				xmsText.mOutline = XMStyleAttrBase.CloneTheBest<XMSUseEffect>(GetOutline(style1), GetOutline(style2), GetOutline(style3));
			}
			return xmsText;
		}

		private XMSFont mFont;
		private XMSInt mFontSize;
		private XMSFontStyle mFontStyle;
		private XMSColor mColor;
		private XMSUseEffect mShadow;
		private XMSUseEffect mOutline;
	}
}
