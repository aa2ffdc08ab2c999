/*
 * Records a learner's answer to one question: the id fields plus attempted, complete, flagged and
 * correct states, and one checked flag per answer option.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AutoTest
{
	[Serializable]
	public class CQuestionResult : CQuestionId
	{
		private bool m_bAttempted;

		private bool m_bComplete;

		private bool m_bFlagged;

		private bool m_bCorrect;

		private bool[] m_arrChecked;

		public CQuestionResult()
		{
		}

		public CQuestionResult(CQuestionId id)
		{
			// Copies the id's fields one by one; the checked flags then come from the question
			// that CLearner.QB finds for this id, so that bank must be loaded and must hold the
			// question.
			Section = id.Section;
			QuestionNumber = id.QuestionNumber;
			Ordinal = id.Ordinal;
			Group = id.Group;
			Weighting = id.Weighting;
			
			//This object instantiates with complete, flagged, and correct all set
			//to false
            CheckedArray = CLearner.QB.GetQuestion(id).CheckedAnswersArray;
		}

		public bool Attempted
		{
			get
			{
				return m_bAttempted;
			}
			set
			{
				m_bAttempted = value;
			}
		}

		public bool Complete
		{
			get
			{
				return m_bComplete;
			}
			set
			{
				m_bComplete = value;
			}
		}

		public bool Flagged
		{
			get
			{
				return m_bFlagged;
			}
			set
			{
				m_bFlagged = value;
			}
		}

		public bool Correct
		{
			get
			{
				return m_bCorrect;
			}
			set
			{
				m_bCorrect = value;
			}
		}

		public bool[] CheckedArray
		{
			get
			{
				return m_arrChecked;
			}
			set
			{
				m_arrChecked = value;
			}
		}

		public int[] CheckedAnswers
		{
			get
			{
				// Makes two passes over the flags: first it counts the ticks to size the result,
				// then it records 1-based positions, so false, true, true gives 2 and 3.
				int iPos = 0;
				
				foreach(bool b in m_arrChecked)
				{
					if(b)
						iPos++;
				}

				int[] ints = new int[iPos];
				iPos = 0;

				for(int i = 0; i < m_arrChecked.GetLength(0); i++)
				{
					if(m_arrChecked[i])
						ints[iPos++] = i + 1;
				}
				return ints;
			}
		}

		public void SupplyResultTextAndColor(Label lbl)
		{
			if(Correct)
			{
				lbl.Text = "Last question correct";
				lbl.BackColor = Color.LightGreen;
			}
			else
			{
				lbl.Text = "Last question incorrect";
				lbl.BackColor = Color.Red;
			}
		}

	}
}
