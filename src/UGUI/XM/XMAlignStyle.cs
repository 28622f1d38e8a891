/*
 * Holds an optional horizontal and vertical alignment for rich-text lines. A null field means that
 * axis is left unspecified. Values come in through the lazily creating setters or SetFromRich.
 * CreateFromOther merges up to three styles, and SetToLineData pushes out only the axes that are
 * set.
 */
namespace UGUI.XM
{
	//-----------------------------------------------------------------------
	//					XMAlignStyle
	//-----------------------------------------------------------------------
	public class XMAlignStyle
	{
		public XMAlignStyle()
		{
			mAlignH = null;
			mAlignV = null;
		}
		/// <summary>
		/// True for a null reference or for a style with neither axis set, so callers can skip it
		/// without a separate null check.
		/// </summary>
		public static bool IsNullOrEmpty(XMAlignStyle style)
		{
			return (style == null || style.IsEmpty()) ? true : false;
		}
		public bool IsEmpty()
		{
			return (mAlignH == null && mAlignV == null)? true : false;
		}
		public XMSAlignH.EType pAlignH
		{
			set
			{
				// The placeholder Left is overwritten on the next line; creating the holder is
				// what marks the axis as specified.
				if (mAlignH == null)
				{
					mAlignH = new XMSAlignH(XMSAlignH.EType.Left);
				}
				mAlignH.pValue = value;
			}
		}
		public XMSAlignV.EType pAlignV
		{
			set
			{
				if (mAlignV == null)
				{
					mAlignV = new XMSAlignV(XMSAlignV.EType.Top);
				}
				mAlignV.pValue = value;
			}
		}
		public static XMAlignStyle CreateFromRich(UIXMRich rich)
		{
			if (rich == null) return null;

			XMAlignStyle xmsAlign = new XMAlignStyle();
			xmsAlign.SetFromRich(rich);
			return xmsAlign;
		}
		public void SetFromRich(UIXMRich rich)
		{
			pAlignH = rich.pDefaultAlignH;
			pAlignV = rich.pDefaultLineAlignV;
		}
		public void SetToLineData(XMLineData data)
		{
			// An unset axis leaves the line data's flag and value for that axis untouched.
			if (mAlignH != null)
			{
				data.pSpecifyAlignH = true;
                data.pSpecifyAlignHValue = mAlignH.pValue;
            }
            if (mAlignV != null)
			{
				data.pSpecifyAlignV = true;
                data.pSpecifyAlignVValue = mAlignV.pValue;
            }
		}

		private static XMSAlignH GetAlignH(XMAlignStyle style)
		{
			return style != null ? style.mAlignH : null;
		}
		private static XMSAlignV GetAlignV(XMAlignStyle style)
		{
			return style != null ? style.mAlignV : null;
		}
		/// <summary>
		/// Each axis is taken on its own from the first of the three styles that has it, so style1
		/// beats style2, which beats style3. Any argument may be null.
		/// </summary>
		public static XMAlignStyle CreateFromOther(XMAlignStyle style1, XMAlignStyle style2, XMAlignStyle style3)
		{
			XMAlignStyle xmsAlign = new XMAlignStyle();
			{
				xmsAlign.mAlignH = XMStyleAttrBase.CloneTheBest(GetAlignH(style1), GetAlignH(style2), GetAlignH(style3));
				xmsAlign.mAlignV = XMStyleAttrBase.CloneTheBest(GetAlignV(style1), GetAlignV(style2), GetAlignV(style3));
			}
			return xmsAlign;
		}

		private XMSAlignH mAlignH;
		private XMSAlignV mAlignV;
	}
}
