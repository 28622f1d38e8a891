namespace UGUI.XM
{
	//-----------------------------------------------------------------------
	//					XMObject_Text
	//-----------------------------------------------------------------------
	/// <summary>
	/// A text object of rich text, shown by its UIText control.
	/// </summary>
	public class XMObject_Text
	{
		private UIText mCtrlText;

		public XMObject_Text(UIText ctrlText)
		{
			mCtrlText = ctrlText;
		}

		public UIText pCtrlText
		{
			get { return mCtrlText; }
		}
	}
}
