/*
 * Holds an optional picture file name and a fixed array of five help text slots.
 */
using System;
using System.Windows.Forms;

namespace AutoTest
{
	[Serializable]
	public class CQuestionHelp
	{
		private string		m_sPicture;
		private int m_iNumberOfItems;
		private string[] m_arrHelpItems = new String[5];

		public CQuestionHelp()
		{
			m_sPicture = null;
            m_iNumberOfItems = 0;
		}

		public string[] HelpItems
		{
			get
			{
				return m_arrHelpItems;
			}
		}

		public int NumberOfItems
		{
			get
			{
				// Counts slots, not filled items, so it gives 5 even when no help text is set.
				m_iNumberOfItems = m_arrHelpItems.GetLength(0);
				return m_iNumberOfItems;
			}
		}

		public string PictureFileName
		{
			get
			{
				return m_sPicture;
			}
			set
			{
				m_sPicture = value;
			}
		}

	}
}
