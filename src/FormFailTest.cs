/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormFailTest : System.Windows.Forms.Form
	{
		public event RepeatTestEventHandler m_evRepeatTest;
		public event ReviewErrorsEventHandler m_evReviewErrors;

		private CLearner m_oLearner;

		public CLearner Learner
		{
			get { return m_oLearner; }
			set { m_oLearner = value; }
		}
	}
}
