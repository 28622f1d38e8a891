namespace UGUI.XM
{
	//-----------------------------------------------------------------------
	//					XMObject_Image
	//-----------------------------------------------------------------------
	/// <summary>
	/// An image object of rich text, shown by its UIImage control.
	/// </summary>
	public class XMObject_Image
	{
		private UIImage mCtrlImage;

		public XMObject_Image(UIImage ctrlImage)
		{
			mCtrlImage = ctrlImage;
		}

		public UIImage pCtrlImage
		{
			get { return mCtrlImage; }
		}
	}
}
