/*
 * The result screen of a failed test: FormEndTest's screen, with its score, pass mark, time-out
 * note and its Repeat test and Review errors events, under a heading that says the test was not
 * passed.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class FormFailTest : FormEndTest
	{
		public FormFailTest()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.ForeColor = System.Drawing.Color.Red;
			this.lblTitle.Text = "Sorry: you did not pass";
			// 
			// FormFailTest
			// 
			this.Name = "FormFailTest";
			this.ResumeLayout(false);
		}
	}
}
