/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormQuestBank : System.Windows.Forms.Form
	{
		public event StartTestHandler m_evStartTest;
		public event ResumeTestHandler m_evResumeTest;
		public event DisplayEventHandler m_evDisplay;

		private CLearner m_oLearner;

		public CLearner Learner
		{
			get { return m_oLearner; }
			set { m_oLearner = value; }
		}
	}
}
