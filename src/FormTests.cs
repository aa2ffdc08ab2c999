/*
 * The Mock test screen. New test has the question bank generate a test, practice or timed and on
 * all sections or on one, binds a fresh CTestProgress to it, makes that the learner's test and
 * current progress and raises m_evStartTest. Resume makes the learner's unfinished test current
 * again, on the question the learner left, and raises m_evResumeTest, or says there is none.
 * FormQuest steps forward from the progress's index, so New test sets FullSequence first (the
 * test opens on its first question) and Resume steps back one question, or sets FullSequence
 * when the test was left in a flagged or incomplete review or a review ran past its end.
 * FormMain sets Learner before each Show.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormTests : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.CheckBox cbPractice;
		private System.Windows.Forms.CheckBox cbSection;
		private System.Windows.Forms.ComboBox cbxSection;
		private System.Windows.Forms.Button btnNewTest;
		private System.Windows.Forms.Button btnResume;
		private System.ComponentModel.Container components = null;

		public event StartTestHandler m_evStartTest;
		public event ResumeTestHandler m_evResumeTest;

		private CLearner m_oLearner;

		public FormTests()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.cbPractice = new System.Windows.Forms.CheckBox();
			this.cbSection = new System.Windows.Forms.CheckBox();
			this.cbxSection = new System.Windows.Forms.ComboBox();
			this.btnNewTest = new System.Windows.Forms.Button();
			this.btnResume = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Mock test";
			// 
			// cbPractice
			// 
			this.cbPractice.Location = new System.Drawing.Point(24, 72);
			this.cbPractice.Name = "cbPractice";
			this.cbPractice.Size = new System.Drawing.Size(400, 24);
			this.cbPractice.TabIndex = 1;
			this.cbPractice.Text = "Practice test (untimed, with help buttons)";
			// 
			// cbSection
			// 
			this.cbSection.Location = new System.Drawing.Point(24, 104);
			this.cbSection.Name = "cbSection";
			this.cbSection.Size = new System.Drawing.Size(160, 24);
			this.cbSection.TabIndex = 2;
			this.cbSection.Text = "Test on one section:";
			// 
			// cbxSection
			// 
			this.cbxSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSection.Location = new System.Drawing.Point(192, 104);
			this.cbxSection.Name = "cbxSection";
			this.cbxSection.Size = new System.Drawing.Size(232, 21);
			this.cbxSection.TabIndex = 3;
			// 
			// btnNewTest
			// 
			this.btnNewTest.Location = new System.Drawing.Point(24, 152);
			this.btnNewTest.Name = "btnNewTest";
			this.btnNewTest.Size = new System.Drawing.Size(120, 32);
			this.btnNewTest.TabIndex = 4;
			this.btnNewTest.Text = "New test";
			this.btnNewTest.Click += new System.EventHandler(this.btnNewTest_Click);
			// 
			// btnResume
			// 
			this.btnResume.Location = new System.Drawing.Point(160, 152);
			this.btnResume.Name = "btnResume";
			this.btnResume.Size = new System.Drawing.Size(120, 32);
			this.btnResume.TabIndex = 5;
			this.btnResume.Text = "Resume test";
			this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
			// 
			// FormTests
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.cbPractice);
			this.Controls.Add(this.cbSection);
			this.Controls.Add(this.cbxSection);
			this.Controls.Add(this.btnNewTest);
			this.Controls.Add(this.btnResume);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FormTests";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mock test";
			this.Load += new System.EventHandler(this.FormTests_Load);
			this.ResumeLayout(false);
		}

		public CLearner Learner
		{
			get { return m_oLearner; }
			set
			{
				m_oLearner = value;
				CLearner.QB.DisplaySectionsInComboBox(m_oLearner, cbxSection);
			}
		}

		private void FormTests_Load(object sender, System.EventArgs e)
		{
			Size = Parent.ClientSize;
		}

		private void btnNewTest_Click(object sender, System.EventArgs e)
		{
			CTest oTest = new CTest();
			oTest.Practice = cbPractice.Checked;
			if (cbSection.Checked)
				oTest.Sections = new int[] { CLearner.QB.GetSectionNumberFromName(cbxSection.Text) };
			CLearner.QB.GenerateTest(oTest, m_oLearner);
			CTestProgress oProgress = new CTestProgress();
			oProgress.BindToTest(oTest);
			oProgress.FullSequence = true;
			m_oLearner.TestProgress = oProgress;
			m_oLearner.CurrentProgress = oProgress;
			if (m_evStartTest != null)
				m_evStartTest(this, e);
		}

		private void btnResume_Click(object sender, System.EventArgs e)
		{
			if (m_oLearner.TestProgress == null)
			{
				MessageBox.Show("There is no test to resume.", "AutoTest");
				return;
			}
			// FormQuest steps forward once when it opens, so step back to the question left; a test
			// left in a flagged or incomplete review, or past its end, opens again on its first question.
			if (m_oLearner.TestProgress.CurrentResult == null || !m_oLearner.TestProgress.FullSequence)
				m_oLearner.TestProgress.FullSequence = true;
			else
				m_oLearner.TestProgress.GetPreviousQuestion();
			m_oLearner.CurrentProgress = m_oLearner.TestProgress;
			if (m_evResumeTest != null)
				m_evResumeTest(this, e);
		}
	}
}
