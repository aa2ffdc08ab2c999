/*
 * Identifies a question by section ordinal and 1-based question number. It also carries the
 * overall ordinal, the group and the weighting used while tests are drawn. Ids can be copied,
 * written as and parsed from a zero-padded text form, and sorted by section and then question
 * number.
 */
using System;

namespace AutoTest
{
	[Serializable]
	public class CQuestionId : IComparable
	{
		private int m_iSection;
		private int m_iQuestionNumber;
		private int m_iOrdinal;
		private int m_iGroup;
		private int m_iWeighting;
		

		//default constructor required for serialization
		public CQuestionId()
		{
		}

		public CQuestionId(int iSection, int iQuestionNumber)
		{
			m_iSection = iSection;
			m_iQuestionNumber = iQuestionNumber;
		}

		public CQuestionId(CQuestionId id)
		{
			m_iSection = id.m_iSection;
			m_iQuestionNumber = id.m_iQuestionNumber;
			m_iGroup = id.m_iGroup;
			m_iOrdinal = id.m_iOrdinal;
			m_iWeighting = id.m_iWeighting;
		}


		public int Section
		{
			get
			{
				return m_iSection;
			}
			set
			{
				m_iSection = value;
			}
		}

		public int QuestionNumber
		{
			get
			{
				return m_iQuestionNumber;
			}
			set
			{
				m_iQuestionNumber = value;
			}
		}

		public int Ordinal
		{
			get
			{
				return m_iOrdinal;
			}
			set
			{
				m_iOrdinal = value;
			}
		}

		public int Group
		{
			get
			{
				return m_iGroup;
			}
			set
			{
				m_iGroup = value;
			}
		}

		public int Weighting
		{
			get
			{
				return m_iWeighting;
			}
			set
			{
				m_iWeighting = value;
			}
		}

		public string Text
		{
			get
			{
				// Section 3, question 7 gives 03-007; GenerateTest uses this text as its key for
				// drawn ids.
				return m_iSection.ToString("d2") + '-' + m_iQuestionNumber.ToString("d3");
			}
		}

		public static CQuestionId CreateFromText(string sText)
		{
			CQuestionId id = null;

			try
			{
				// Takes the section from before '-' and the question up to the first comma or
				// space, or to the end. So 03-007, x gives 3 and 7, and text that cannot be parsed
				// returns null.
				int iSep = sText.IndexOf('-');
				int iQuest = sText.IndexOfAny(new char[] {',', ' '});
				if(iQuest < 0)
					iQuest = sText.Length;
				int iSec = Convert.ToInt32(sText.Substring(0, iSep));
				int iQ = Convert.ToInt32(sText.Substring(iSep + 1, iQuest - iSep - 1));

				id = new CQuestionId();
				id.Section = iSec;
				id.QuestionNumber = iQ;
			}
			catch
			{
			}
			
			return id;

		}

		#region IComparable interface

		int IComparable.CompareTo(object id2)
		{
			int iVal = 0;
			// Only section and question number take part, so ids that differ only in group,
			// ordinal or weighting compare equal.
			if(m_iSection != ((CQuestionId)id2).m_iSection)
			{
				iVal = 1;
				if(m_iSection < ((CQuestionId)id2).m_iSection)
					iVal = -1;
			}
			else
			{
				if(m_iQuestionNumber != ((CQuestionId)id2).m_iQuestionNumber)
				{
					iVal = 1;
					if(m_iQuestionNumber < ((CQuestionId)id2).m_iQuestionNumber)
						iVal = -1;
				}
			}
			return iVal;
		}

		#endregion

	}
}
