/*
 * Captures the display type and preserve-aspect flag of a Unity Image as optional attributes and
 * applies the set ones to an XMObject_Image's control. A null field means unspecified, and the
 * setters create the holder on first write. CreateFromOther merges three styles field by field,
 * preferring the earliest non-null one.
 */
namespace UGUI.XM
{
	using Image = UnityEngine.UI.Image;

	//-----------------------------------------------------------------------
	//					XMImageStyle
	//-----------------------------------------------------------------------
	public class XMImageStyle
	{
		public XMImageStyle()
		{
			mType = null;
			mPreserveAspect = null;
		}
		public Image.Type pType
		{
			set
			{
				if (mType == null)
				{
					mType = new XMSImageType(Image.Type.Simple);
				}
				mType.pValue = value;
			}
		}
		public bool pPreserveAspect
		{
			set
			{
				if (mPreserveAspect == null)
				{
					// The initial true is replaced at once; only the holder's existence matters.
					mPreserveAspect = new XMSBool(true);
				}
				mPreserveAspect.pValue = value;
			}
		}
		public static XMImageStyle CreateFromImage(Image image)
		{
			if (image == null) return null;

			XMImageStyle xmsImage = new XMImageStyle();
			xmsImage.SetFromImage(image);
			return xmsImage;
		}
		// Image显示属性
		public void SetFromImage(Image image)
		{
			pType = image.type;
			pPreserveAspect = image.preserveAspect;
		}
		public void SetToImage(XMObject_Image xmImage)
		{
			UIImage uiimage = xmImage.pCtrlImage;
			// Only specified attributes are written to the control; unset ones keep whatever the
			// control already has.
			if (mType != null)
			{
				uiimage.pType = mType.pValue;
			}
			if (mPreserveAspect != null)
			{
				uiimage.pPreserveAspect = mPreserveAspect.pValue;
			}
		}

		private static XMSImageType GetType(XMImageStyle style)
		{
			return style != null ? style.mType : null;
		}
		private static XMSBool GetPreserveAspect(XMImageStyle style)
		{
			return style != null ? style.mPreserveAspect : null;
		}
		public static XMImageStyle CreateFromOther(XMImageStyle style1, XMImageStyle style2, XMImageStyle style3)
		{
			XMImageStyle xmsImage = new XMImageStyle();
			{
				// Each field is a fresh deep clone, so later edits to the result do not change the
				// source styles.
				xmsImage.mType = XMStyleAttrBase.CloneTheBest(GetType(style1), GetType(style2), GetType(style3));
				xmsImage.mPreserveAspect = XMStyleAttrBase.CloneTheBest<XMSBool>(GetPreserveAspect(style1), GetPreserveAspect(style2), GetPreserveAspect(style3));
			}
			return xmsImage;
		}

		private XMSImageType mType;
		private XMSBool mPreserveAspect;
	}
}
