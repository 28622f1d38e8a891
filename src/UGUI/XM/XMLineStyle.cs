/*
 * Stores optional minimum and blank-line heights for rich-text lines and uses them to raise a
 * measured height. Heights come from the rich control's defaults through CreateFromRich or
 * SetFromRich, or from the write-only setters. CreateFromOther merges three styles by taking each
 * height from the first style that has it.
 */
namespace UGUI.XM
{
	using CGCommon;
	using UnityEngine;

	//-----------------------------------------------------------------------
	//					XMLineStyle
	//-----------------------------------------------------------------------
	public class XMLineStyle
	{
		public XMLineStyle()
		{
			mMinHeight = null;
			mBlankHeight = null;
		}
		public static bool IsNullOrEmpty(XMLineStyle style)
		{
			return (style == null || style.IsEmpty()) ? true : false;
		}
		public bool IsEmpty()
		{
			// An empty style leaves both Get...HeightMax methods returning their argument
			// unchanged.
			return (mMinHeight == null && mBlankHeight == null)? true : false;
		}
		public float pMinHeight
		{
			set
			{
				if (mMinHeight == null)
				{
					mMinHeight = new XMSFloat(0.0f);
				}
				mMinHeight.pValue = value;
			}
		}
		public float pBlankHeight
		{
			set
			{
				if (mBlankHeight == null)
				{
					mBlankHeight = new XMSFloat(0.0f);
				}
				mBlankHeight.pValue = value;
			}
		}
		//================================ 方法 ================================
		public float GetMinHeightMax(float orgHeight)
		{
			// Returns the larger of the stored minimum and orgHeight. With a minimum of 20, an
			// orgHeight of 14 gives 20 and an orgHeight of 30 gives 30. With no minimum set,
			// orgHeight comes back unchanged.
			if (mMinHeight != null && mMinHeight.pValue > orgHeight)
			{
				return mMinHeight.pValue;
			}
			return orgHeight;
		}
		public float GetBlankHeightMax(float orgHeight)
		{
			// Same rule for blank lines; when the two values are equal, orgHeight is returned.
			if (mBlankHeight != null && mBlankHeight.pValue > orgHeight)
			{
				return mBlankHeight.pValue;
			}
			return orgHeight;
		}
		public static XMLineStyle CreateFromRich(UIXMRich rich)
		{
			// A null control yields null rather than an empty style.
			if (rich == null) return null;

			XMLineStyle xmsLine = new XMLineStyle();
			xmsLine.SetFromRich(rich);
			return xmsLine;
		}
		public void SetFromRich(UIXMRich rich)
		{
			pMinHeight = rich.pDefaultLineMinHeight;
			pBlankHeight = rich.pDefaultBlankLineHeight;
		}

		private static XMSFloat GetMinHeight(XMLineStyle style)
		{
			return style != null ? style.mMinHeight : null;
		}
		private static XMSFloat GetBlankHeight(XMLineStyle style)
		{
			return style != null ? style.mBlankHeight : null;
		}
		public static XMLineStyle CreateFromOther(XMLineStyle style1, XMLineStyle style2, XMLineStyle style3)
		{
			XMLineStyle xmsLine = new XMLineStyle();
			{
				xmsLine.mMinHeight = XMStyleAttrBase.CloneTheBest(GetMinHeight(style1), GetMinHeight(style2), GetMinHeight(style3));
				xmsLine.mBlankHeight = XMStyleAttrBase.CloneTheBest(GetBlankHeight(style1), GetBlankHeight(style2), GetBlankHeight(style3));
			}
			return xmsLine;
		}

		private XMSFloat mMinHeight;
		private XMSFloat mBlankHeight;
	}
}
