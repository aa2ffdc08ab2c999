/*
 * The question bank screen, an MDI child that fills the main window's client area. The learner
 * checks the sections to study ("All sections" or chosen ones), kept in CLearner.Sections, and
 * studies them in order or at random: CQuestionBank.GetSequence gives the questions, bound into a
 * practice CTestProgress kept as the learner's SequenceProgress and made CurrentProgress before
 * m_evStartTest. Resume makes SequenceProgress current again, on the question the learner left,
 * and raises m_evResumeTest. Search finds words through CQuestionBank.GetTextMatches, with the
 * options COptions keeps for it, into a practice progress with Search set. Go to places an
 * in-order sequence on one question with CTestProgress.SearchAndSet and raises m_evDisplay. As in
 * GetSequence, an unlicensed learner gets practice questions only.
 */
namespace AutoTest
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	public class FormQuestBank : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox clbSections;
		private System.Windows.Forms.Button btnInOrder;
		private System.Windows.Forms.Button btnRandom;
		private System.Windows.Forms.Button btnResume;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.CheckBox cbInQuestions;
		private System.Windows.Forms.CheckBox cbInAnswers;
		private System.Windows.Forms.CheckBox cbInDSATexts;
		private System.Windows.Forms.CheckBox cbWholeWord;
		private System.Windows.Forms.CheckBox cbCase;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ComboBox cbxSection;
		private System.Windows.Forms.NumericUpDown nudQuestion;
		private System.Windows.Forms.Button btnGoTo;
		private System.ComponentModel.IContainer components = null;

		public event StartTestHandler m_evStartTest;
		public event ResumeTestHandler m_evResumeTest;
		public event DisplayEventHandler m_evDisplay;

		private CLearner m_oLearner;

		public FormQuestBank()
		{
			InitializeComponent();
		}

		protected override void Dispose(
			bool		disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.clbSections = new System.Windows.Forms.CheckedListBox();
			this.btnInOrder = new System.Windows.Forms.Button();
			this.btnRandom = new System.Windows.Forms.Button();
			this.btnResume = new System.Windows.Forms.Button();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.cbInQuestions = new System.Windows.Forms.CheckBox();
			this.cbInAnswers = new System.Windows.Forms.CheckBox();
			this.cbInDSATexts = new System.Windows.Forms.CheckBox();
			this.cbWholeWord = new System.Windows.Forms.CheckBox();
			this.cbCase = new System.Windows.Forms.CheckBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.cbxSection = new System.Windows.Forms.ComboBox();
			this.nudQuestion = new System.Windows.Forms.NumericUpDown();
			this.btnGoTo = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudQuestion)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.clbSections);
			this.groupBox1.Controls.Add(this.btnInOrder);
			this.groupBox1.Controls.Add(this.btnRandom);
			this.groupBox1.Controls.Add(this.btnResume);
			this.groupBox1.Location = new System.Drawing.Point(16, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 200);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Study the question bank";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Sections to study";
			// 
			// clbSections
			// 
			this.clbSections.CheckOnClick = true;
			this.clbSections.Location = new System.Drawing.Point(16, 44);
			this.clbSections.Name = "clbSections";
			this.clbSections.Size = new System.Drawing.Size(200, 139);
			this.clbSections.TabIndex = 1;
			this.clbSections.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbSections_ItemCheck);
			// 
			// btnInOrder
			// 
			this.btnInOrder.Location = new System.Drawing.Point(232, 44);
			this.btnInOrder.Name = "btnInOrder";
			this.btnInOrder.Size = new System.Drawing.Size(120, 28);
			this.btnInOrder.TabIndex = 2;
			this.btnInOrder.Text = "Study in order";
			this.btnInOrder.Click += new System.EventHandler(this.btnInOrder_Click);
			// 
			// btnRandom
			// 
			this.btnRandom.Location = new System.Drawing.Point(232, 84);
			this.btnRandom.Name = "btnRandom";
			this.btnRandom.Size = new System.Drawing.Size(120, 28);
			this.btnRandom.TabIndex = 3;
			this.btnRandom.Text = "Study at random";
			this.btnRandom.Click += new System.EventHandler(this.btnRandom_Click);
			// 
			// btnResume
			// 
			this.btnResume.Location = new System.Drawing.Point(232, 124);
			this.btnResume.Name = "btnResume";
			this.btnResume.Size = new System.Drawing.Size(120, 28);
			this.btnResume.TabIndex = 4;
			this.btnResume.Text = "Resume study";
			this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtSearch);
			this.groupBox2.Controls.Add(this.cbInQuestions);
			this.groupBox2.Controls.Add(this.cbInAnswers);
			this.groupBox2.Controls.Add(this.cbInDSATexts);
			this.groupBox2.Controls.Add(this.cbWholeWord);
			this.groupBox2.Controls.Add(this.cbCase);
			this.groupBox2.Controls.Add(this.btnSearch);
			this.groupBox2.Location = new System.Drawing.Point(400, 16);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 200);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Search for words";
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(16, 24);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(344, 20);
			this.txtSearch.TabIndex = 0;
			this.txtSearch.Text = "";
			// 
			// cbInQuestions
			// 
			this.cbInQuestions.Location = new System.Drawing.Point(16, 56);
			this.cbInQuestions.Name = "cbInQuestions";
			this.cbInQuestions.Size = new System.Drawing.Size(160, 20);
			this.cbInQuestions.TabIndex = 1;
			this.cbInQuestions.Text = "In questions";
			// 
			// cbInAnswers
			// 
			this.cbInAnswers.Location = new System.Drawing.Point(16, 80);
			this.cbInAnswers.Name = "cbInAnswers";
			this.cbInAnswers.Size = new System.Drawing.Size(160, 20);
			this.cbInAnswers.TabIndex = 2;
			this.cbInAnswers.Text = "In answers";
			// 
			// cbInDSATexts
			// 
			this.cbInDSATexts.Location = new System.Drawing.Point(16, 104);
			this.cbInDSATexts.Name = "cbInDSATexts";
			this.cbInDSATexts.Size = new System.Drawing.Size(160, 20);
			this.cbInDSATexts.TabIndex = 3;
			this.cbInDSATexts.Text = "In DSA texts";
			// 
			// cbWholeWord
			// 
			this.cbWholeWord.Location = new System.Drawing.Point(192, 56);
			this.cbWholeWord.Name = "cbWholeWord";
			this.cbWholeWord.Size = new System.Drawing.Size(168, 20);
			this.cbWholeWord.TabIndex = 4;
			this.cbWholeWord.Text = "Whole words only";
			// 
			// cbCase
			// 
			this.cbCase.Location = new System.Drawing.Point(192, 80);
			this.cbCase.Name = "cbCase";
			this.cbCase.Size = new System.Drawing.Size(168, 20);
			this.cbCase.TabIndex = 5;
			this.cbCase.Text = "Match case";
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(240, 155);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(120, 28);
			this.btnSearch.TabIndex = 6;
			this.btnSearch.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cbxSection);
			this.groupBox3.Controls.Add(this.nudQuestion);
			this.groupBox3.Controls.Add(this.btnGoTo);
			this.groupBox3.Location = new System.Drawing.Point(16, 232);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(368, 72);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Go to a question (section and number)";
			// 
			// cbxSection
			// 
			this.cbxSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSection.Location = new System.Drawing.Point(16, 28);
			this.cbxSection.Name = "cbxSection";
			this.cbxSection.Size = new System.Drawing.Size(144, 21);
			this.cbxSection.TabIndex = 0;
			this.cbxSection.SelectedIndexChanged += new System.EventHandler(this.cbxSection_SelectedIndexChanged);
			// 
			// nudQuestion
			// 
			this.nudQuestion.Location = new System.Drawing.Point(168, 28);
			this.nudQuestion.Minimum = new System.Decimal(1);
			this.nudQuestion.Name = "nudQuestion";
			this.nudQuestion.Size = new System.Drawing.Size(48, 20);
			this.nudQuestion.TabIndex = 1;
			this.nudQuestion.Value = new System.Decimal(1);
			// 
			// btnGoTo
			// 
			this.btnGoTo.Location = new System.Drawing.Point(232, 24);
			this.btnGoTo.Name = "btnGoTo";
			this.btnGoTo.Size = new System.Drawing.Size(120, 28);
			this.btnGoTo.TabIndex = 2;
			this.btnGoTo.Text = "Go to question";
			this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
			// 
			// FormQuestBank
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 512);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQuestBank";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Question bank";
			this.Load += new System.EventHandler(this.FormQuestBank_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudQuestion)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the sections list and the section box from the learner's sections, and the search
		/// boxes from the learner's options.
		/// </summary>
		public CLearner Learner
		{
			get { return m_oLearner; }
			set
			{
				m_oLearner = value;
				clbSections.Items.Clear();
				CLearner.QB.DisplaySectionsInCheckedListBox(m_oLearner, clbSections);
				CLearner.QB.DisplaySectionsInComboBox(m_oLearner, cbxSection);
				cbInQuestions.Checked = m_oLearner.Options.SearchInQuestions;
				cbInAnswers.Checked = m_oLearner.Options.SearchInAnswers;
				cbInDSATexts.Checked = m_oLearner.Options.SearchInDSATexts;
				cbWholeWord.Checked = m_oLearner.Options.WholeWordMatch;
				cbCase.Checked = m_oLearner.Options.CaseSensitiveMatch;
			}
		}

		private void FormQuestBank_Load(object sender, System.EventArgs e)
		{
			Size = Parent.ClientSize;
		}

		/// <summary>
		/// Item 0 is "All sections" and item n is section n. Checking "All sections" clears the
		/// single sections and checking a section clears "All sections"; the learner's sections
		/// become the checked ones, or null (all) when none is. Runs before the item's state
		/// changes, so that item counts by its new value.
		/// </summary>
		private void clbSections_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (e.NewValue == CheckState.Checked)
			{
				for (int i = 0; i < clbSections.Items.Count; i++)
				{
					if ((i == 0) != (e.Index == 0) && clbSections.GetItemChecked(i))
						clbSections.SetItemChecked(i, false);
				}
			}
			ArrayList alSections = new ArrayList();
			for (int i = 1; i < clbSections.Items.Count; i++)
			{
				if (i == e.Index ? e.NewValue == CheckState.Checked : clbSections.GetItemChecked(i))
					alSections.Add(i);
			}
			m_oLearner.Sections = alSections.Count == 0 ? null : (int[])alSections.ToArray(typeof(int));
			CLearner.QB.DisplaySectionsInComboBox(m_oLearner, cbxSection);
		}

		/// <summary>
		/// Binds a practice progress to the test and resets it, so that FormQuest's first step
		/// forward lands on the first question.
		/// </summary>
		private CTestProgress PracticeProgress(
			CTest		oTest)
		{
			oTest.Practice = true;
			CTestProgress oProgress = new CTestProgress();
			oProgress.BindToTest(oTest);
			oProgress.FullSequence = true;
			return oProgress;
		}

		private CTestProgress SequenceProgress(
			bool		bRandom)
		{
			CTestProgress oProgress = PracticeProgress(CLearner.QB.GetSequence(m_oLearner, bRandom));
			oProgress.Sequence = true;
			oProgress.Random = bRandom;
			return oProgress;
		}

		/// <summary>
		/// Keeps the progress as the learner's sequence and makes it current.
		/// </summary>
		private void KeepSequence(
			CTestProgress	oProgress)
		{
			m_oLearner.SequenceProgress = oProgress;
			m_oLearner.CurrentProgress = oProgress;
		}

		private void btnInOrder_Click(object sender, System.EventArgs e)
		{
			KeepSequence(SequenceProgress(false));
			m_evStartTest(this, e);
		}

		private void btnRandom_Click(object sender, System.EventArgs e)
		{
			KeepSequence(SequenceProgress(true));
			m_evStartTest(this, e);
		}

		private void btnResume_Click(object sender, System.EventArgs e)
		{
			if (m_oLearner.SequenceProgress == null)
			{
				MessageBox.Show("There is no study to resume. Choose Study in order or Study at random.");
				return;
			}
			// FormQuest steps forward once when it opens, so step back to the question left.
			m_oLearner.SequenceProgress.GetPreviousQuestion();
			m_oLearner.CurrentProgress = m_oLearner.SequenceProgress;
			m_evResumeTest(this, e);
		}

		/// <summary>
		/// Saves the search options in the learner's options, then searches the whole bank.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			m_oLearner.Options.SearchInQuestions = cbInQuestions.Checked;
			m_oLearner.Options.SearchInAnswers = cbInAnswers.Checked;
			m_oLearner.Options.SearchInDSATexts = cbInDSATexts.Checked;
			m_oLearner.Options.WholeWordMatch = cbWholeWord.Checked;
			m_oLearner.Options.CaseSensitiveMatch = cbCase.Checked;
			CTest oTest = CLearner.QB.GetTextMatches(txtSearch.Text, cbInQuestions.Checked, cbInAnswers.Checked,
				cbInDSATexts.Checked, cbCase.Checked, cbWholeWord.Checked);
			if (oTest != null && !m_oLearner.Licenced)
			{
				ArrayList alIds = new ArrayList();
				foreach (CQuestionId oId in oTest.QuestionIds)
				{
					if (CLearner.QB.GetQuestion(oId).Practice)
						alIds.Add(oId);
				}
				oTest.QuestionIds = (CQuestionId[])alIds.ToArray(typeof(CQuestionId));
			}
			if (oTest == null || oTest.QuestionIds.Length == 0)
			{
				MessageBox.Show("No question matches \"" + txtSearch.Text + "\".");
				return;
			}
			CTestProgress oProgress = PracticeProgress(oTest);
			oProgress.Search = true;
			m_oLearner.CurrentProgress = oProgress;
			m_evStartTest(this, e);
		}

		/// <summary>
		/// The question number can go up to the number of questions in the chosen section.
		/// </summary>
		private void cbxSection_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			nudQuestion.Maximum = CLearner.QB.GetSectionLimit(CLearner.QB.GetSectionNumberFromName((string)cbxSection.SelectedItem));
		}

		/// <summary>
		/// Places an in-order sequence of the learner's sections on the chosen question. FormQuest
		/// steps forward once when it opens, so the progress is set one question back; before the
		/// first question that wraps round to the last.
		/// </summary>
		private void btnGoTo_Click(object sender, System.EventArgs e)
		{
			CQuestionId oId = new CQuestionId(CLearner.QB.GetSectionNumberFromName((string)cbxSection.SelectedItem),
				(int)nudQuestion.Value);
			CTestProgress oProgress = SequenceProgress(false);
			if (!oProgress.SearchAndSet(oId))
			{
				MessageBox.Show("Question " + oId.Text + " is not among the questions you can study.");
				return;
			}
			oProgress.GetPreviousQuestion();
			KeepSequence(oProgress);
			m_evDisplay(this, new AutoTestEventArgs());
		}
	}
}
