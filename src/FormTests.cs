/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormTests : System.Windows.Forms.Form
	{
		public event StartTestHandler m_evStartTest;
		public event ResumeTestHandler m_evResumeTest;

		private CLearner m_oLearner;

		public CLearner Learner
		{
			get { return m_oLearner; }
			set { m_oLearner = value; }
		}
	}
}
