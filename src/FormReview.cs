/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormReview : System.Windows.Forms.Form
	{
		public event ReviewAllEventHandler m_evReviewAll;
		public event ReviewIncompleteEventHandler m_evReviewIncomplete;
		public event ReviewFlaggedEventHandler m_evReviewFlagged;
		public event EndTestEventHandler m_evEndTest;

		private CLearner m_oLearner;

		public CLearner Learner
		{
			get { return m_oLearner; }
			set { m_oLearner = value; }
		}
	}
}
