/*
 * Defines the small value holders that style classes use to mark an attribute as specified, plus
 * the merge helper they share. Each concrete holder wraps one value, or a few for effects and
 * fonts. Each offers a copy constructor and implements DeepClone through it, so a style can copy
 * attributes from other styles without sharing holders. CloneTheBest picks the first non-null of
 * three candidates in argument order and returns a clone of it; this is how the style classes'
 * CreateFromOther methods resolve precedence.
 */
namespace UGUI.XM
{
	using CGCommon;
	using UnityEngine;
	using System;

	/// <summary>
	/// Base for the attribute holders; in a style, a null holder means the attribute is not
	/// specified.
	/// </summary>
	public abstract class XMStyleAttrBase
	{
		/// <summary>
		/// Must return a new instance of the same concrete type. CloneTheBest casts the result back
		/// to T with as, which would yield null for any other type.
		/// </summary>
		public abstract XMStyleAttrBase DeepClone();
		public XMStyleAttrBase() { }
		/// <summary>
		/// Copies nothing itself; derived copy constructors copy their own fields after calling it.
		/// </summary>
		public XMStyleAttrBase(XMStyleAttrBase other) { }

		public static T CloneTheBest<T>(T style1, T style2, T style3) where T : XMStyleAttrBase
		{
			// Precedence is strict argument order. For example, with style1 null, style2 holding
			// Center and style3 holding Right, Center is cloned; if all three are null, null is
			// returned.
			if (style1 != null)
			{
				return style1.DeepClone() as T;
			}
			else if (style2 != null)
			{
				return style2.DeepClone() as T;
			}
			else if (style3 != null)
			{
				// Candidates after the first non-null one are never examined.
				return style3.DeepClone() as T;
			}
			return null;
		}
	}

	//-----------------------------------------------------------------------
	//					XMSBool
	//-----------------------------------------------------------------------
	public class XMSBool : XMStyleAttrBase
	{
		public XMSBool(bool defaultVal)
		{
			mValue = defaultVal;
		}
		/// <summary>
		/// other is read directly, so it must not be null.
		/// </summary>
		public XMSBool(XMSBool other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSBool(this);
		}
		public bool pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private bool mValue;
	}
	//-----------------------------------------------------------------------
	//					XMSInt
	//-----------------------------------------------------------------------
	public class XMSInt : XMStyleAttrBase
	{
		public XMSInt(int defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSInt(XMSInt other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSInt(this);
		}
		public int pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private int mValue;
	}
	//-----------------------------------------------------------------------
	//					XMSFloat
	//-----------------------------------------------------------------------
	public class XMSFloat : XMStyleAttrBase
	{
		public XMSFloat(float defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSFloat(XMSFloat other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSFloat(this);
		}
		public float pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private float mValue;
	}
	//-----------------------------------------------------------------------
	//					XMSColor
	//-----------------------------------------------------------------------
	public class XMSColor : XMStyleAttrBase
	{
		public XMSColor(Color defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSColor(XMSColor other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSColor(this);
		}
		public Color pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private Color mValue;
	}

	//-----------------------------------------------------------------------
	//					XMSUseEffect
	//-----------------------------------------------------------------------
	public class XMSUseEffect : XMStyleAttrBase
	{
		/// <summary>
		/// use says whether the effect is applied at all; color and distance are kept even when it
		/// is false.
		/// </summary>
		public XMSUseEffect(bool use, Color color, Vector2 distance)
		{
			mUse = use;
			mColor = color;
			mDistance = distance;
		}
		public XMSUseEffect(XMSUseEffect other) :
			base(other)
		{
			// Color and Vector2 are structs, so the clone holds its own copies.
			mUse = other.mUse;
			mColor = other.mColor;
			mDistance = other.mDistance;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSUseEffect(this);
		}
		public bool pUse
		{
			get { return mUse; }
			set { mUse = value; }
		}
		public Color pColor
		{
			get { return mColor; }
			set { mColor = value; }
		}
		public Vector2 pDistance
		{
			get { return mDistance; }
			set { mDistance = value; }
		}

		private bool mUse;
		private Color mColor;
		private Vector2 mDistance;
	}
	//-----------------------------------------------------------------------
	//					XMSFontStyle
	//-----------------------------------------------------------------------
	public class XMSFontStyle : XMStyleAttrBase
	{
		public XMSFontStyle(FontStyle defaultVal)
		{
			mFontStyle = defaultVal;
		}
		public XMSFontStyle(XMSFontStyle other) :
			base(other)
		{
			mFontStyle = other.mFontStyle;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSFontStyle(this);
		}
		public FontStyle pValue
		{
			get { return mFontStyle; }
			set { mFontStyle = value; }
		}

		private FontStyle mFontStyle;
	}
	//-----------------------------------------------------------------------
	//					XMSFont
	//-----------------------------------------------------------------------
	public class XMSFont : XMStyleAttrBase
	{
		/// <summary>
		/// A holder may carry a name, a Font or both, because each constructor leaves the other
		/// field empty.
		/// </summary>
		public XMSFont(string fontName)
		{
			mFontName = fontName;
			mFont = null;
		}
		public XMSFont(Font font)
		{
			mFontName = string.Empty;
			mFont = font;
		}
		public XMSFont(XMSFont other) :
			base(other)
		{
			mFontName = other.mFontName;
			// Font is a Unity object reference, so a clone points at the same font asset rather
			// than a copy of it.
			mFont = other.mFont;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSFont(this);
		}
		public string pFontName
		{
			get { return mFontName; }
			set { mFontName = value; }
		}
		public Font pFont
		{
			get { return mFont; }
			set { mFont = value; }
		}

		private string mFontName;
		private Font mFont;
	}
	//-----------------------------------------------------------------------
	//					XMSImageType
	//-----------------------------------------------------------------------
	public class XMSImageType : XMStyleAttrBase
	{
		public XMSImageType(UnityEngine.UI.Image.Type defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSImageType(XMSImageType other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSImageType(this);
		}
		public UnityEngine.UI.Image.Type pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private UnityEngine.UI.Image.Type mValue;
	}
	//-----------------------------------------------------------------------
	//					XMSAlignH
	//-----------------------------------------------------------------------
	public class XMSAlignH : XMStyleAttrBase
	{
		//============ 类型定义 ============
		public enum EType
		{
			Left,
			Center,
			Right,
		}
		//============ 方法 ============
		public XMSAlignH(EType defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSAlignH(XMSAlignH other) :
			base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSAlignH(this);
		}
		public EType pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private EType mValue;
	}
	//-----------------------------------------------------------------------
	//					XMSAlignV
	//-----------------------------------------------------------------------
	public class XMSAlignV : XMStyleAttrBase
	{
		//============ 类型定义 ============
		public enum EType
		{
			Top,
			Center,
			Bottom,
		}
		//============ 方法 ============
		public XMSAlignV(EType defaultVal)
		{
			mValue = defaultVal;
		}
		public XMSAlignV(XMSAlignV other)
			: base(other)
		{
			mValue = other.mValue;
		}
		public override XMStyleAttrBase DeepClone()
		{
			return new XMSAlignV(this);
		}
		public EType pValue
		{
			get { return mValue; }
			set { mValue = value; }
		}

		private EType mValue;
	}
}
