/*
 * Holds the alignments that a style set for one line of rich text. Each bool says whether its
 * paired value was given.
 */
namespace UGUI.XM
{
	//-----------------------------------------------------------------------
	//					XMLineData
	//-----------------------------------------------------------------------
	/// <summary>
	/// One line of rich text: its alignment where a style specified one.
	/// </summary>
	public class XMLineData
	{
		/// <summary>
		/// While the flag is false, the paired value stays at its default (Left or Top) and carries
		/// no meaning.
		/// </summary>
		private bool mSpecifyAlignH = false;
		private XMSAlignH.EType mSpecifyAlignHValue = XMSAlignH.EType.Left;
		private bool mSpecifyAlignV = false;
		private XMSAlignV.EType mSpecifyAlignVValue = XMSAlignV.EType.Top;

		public bool pSpecifyAlignH
		{
			get { return mSpecifyAlignH; }
			set { mSpecifyAlignH = value; }
		}
		public XMSAlignH.EType pSpecifyAlignHValue
		{
			get { return mSpecifyAlignHValue; }
			set { mSpecifyAlignHValue = value; }
		}
		public bool pSpecifyAlignV
		{
			get { return mSpecifyAlignV; }
			set { mSpecifyAlignV = value; }
		}
		public XMSAlignV.EType pSpecifyAlignVValue
		{
			get { return mSpecifyAlignVValue; }
			set { mSpecifyAlignVValue = value; }
		}
	}
}
