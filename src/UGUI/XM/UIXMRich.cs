namespace UGUI.XM
{
	using Text = UnityEngine.UI.Text;

	//-----------------------------------------------------------------------
	//					UIXMRich
	//-----------------------------------------------------------------------
	/// <summary>
	/// Rich-text control: hosts XM text, image and line objects and gives them its defaults.
	/// The default text style is read from the Text on this object (empty when there is none).
	/// </summary>
	public class UIXMRich : UIControl, IXMObjectHost
	{
		private XMSAlignH.EType mDefaultAlignH = XMSAlignH.EType.Left;
		private XMSAlignV.EType mDefaultLineAlignV = XMSAlignV.EType.Top;
		private float mDefaultLineMinHeight = 0.0f;
		private float mDefaultBlankLineHeight = 0.0f;
		private XMTextStyle mDefaultTextStyle;

		public XMSAlignH.EType pDefaultAlignH
		{
			get { return mDefaultAlignH; }
			set { mDefaultAlignH = value; }
		}
		public XMSAlignV.EType pDefaultLineAlignV
		{
			get { return mDefaultLineAlignV; }
			set { mDefaultLineAlignV = value; }
		}
		public float pDefaultLineMinHeight
		{
			get { return mDefaultLineMinHeight; }
			set { mDefaultLineMinHeight = value; }
		}
		public float pDefaultBlankLineHeight
		{
			get { return mDefaultBlankLineHeight; }
			set { mDefaultBlankLineHeight = value; }
		}

		public XMTextStyle GetDefaultTextStyle()
		{
			if (mDefaultTextStyle == null)
			{
				mDefaultTextStyle = XMTextStyle.CreateFromText(GetComponent<Text>());
				if (mDefaultTextStyle == null)
				{
					mDefaultTextStyle = new XMTextStyle();
				}
			}
			return mDefaultTextStyle;
		}
	}
}
