/*
 * Shows a learner's option flags as check boxes and writes them back when Close is clicked. The
 * caller assigns Learner before showing the dialog. Its setter loads every box from the learner's
 * Options, and button1_Click copies every box state back. Voice over is offered only when the
 * learner has a VoiceOver object.
 */
namespace AutoTest
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormOptions : Form
    {
        private Button button1;
        private CheckBox cbComplCheck;
        private CheckBox cbDoubleClick;
        private CheckBox cbOmitNI;
        private CheckBox cbScoreLastQuestion;
        private CheckBox cbToolTips;
        private CheckBox cbVoiceOver;
        private IContainer components = null;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label lblVoiceOver;
        /// <summary>
        /// Set only through Learner. button1_Click reads it without a null check, so Learner must
        /// be assigned before the user can click Close.
        /// </summary>
        private CLearner m_oLearner;

        public FormOptions()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only groupBox2 holds a child (label2). The other labels and check boxes are children of
        /// the form itself, placed over the groups' areas.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbDoubleClick = new CheckBox();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.cbToolTips = new CheckBox();
            this.label2 = new Label();
            this.groupBox2 = new GroupBox();
            this.cbComplCheck = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.groupBox4 = new GroupBox();
            this.label5 = new Label();
            this.cbOmitNI = new CheckBox();
            this.button1 = new Button();
            this.groupBox5 = new GroupBox();
            this.cbScoreLastQuestion = new CheckBox();
            this.label6 = new Label();
            this.cbVoiceOver = new CheckBox();
            this.groupBox6 = new GroupBox();
            this.lblVoiceOver = new Label();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.cbDoubleClick.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbDoubleClick.Location = new Point(0x10, 0x68);
            this.cbDoubleClick.Name = "cbDoubleClick";
            this.cbDoubleClick.Size = new Size(0xd8, 0x18);
            this.cbDoubleClick.TabIndex = 0;
            this.cbDoubleClick.Text = "Double-click for next question";
            this.label1.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(40, 0x80);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x180, 0x20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Check this option if you want the program to move to the next question if you select the last answer option by double-clicking it.";
            this.groupBox1.Location = new Point(8, 0x60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x1c0, 0x48);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.cbToolTips.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbToolTips.Location = new Point(0x10, 0xb8);
            this.cbToolTips.Name = "cbToolTips";
            this.cbToolTips.Size = new Size(0xd8, 0x18);
            this.cbToolTips.TabIndex = 0;
            this.cbToolTips.Text = "Enable tool tips";
            this.label2.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(0x20, 0x20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x198, 0x20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Check this option if you want the program to display a hint if you hover the mouse over a control or field. Restart the program after changing this.";
            this.groupBox2.Controls.AddRange(new Control[] { this.label2 });
            this.groupBox2.Location = new Point(8, 0xb0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x1c0, 0x48);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.cbComplCheck.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbComplCheck.Location = new Point(0x10, 0x108);
            this.cbComplCheck.Name = "cbComplCheck";
            this.cbComplCheck.Size = new Size(0xd8, 0x18);
            this.cbComplCheck.TabIndex = 0;
            this.cbComplCheck.Text = "Omit completion check";
            this.groupBox3.Location = new Point(8, 0x100);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0x1c0, 0x48);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.label3.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.Location = new Point(40, 0x120);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x198, 0x20);
            this.label3.TabIndex = 1;
            this.label3.Text = "Check this option if you don't want the program to check that you have selected the correct number of answer options before moving on to the next question.";
            this.label4.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.Location = new Point(40, 0xb8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x180, 0x20);
            this.label4.TabIndex = 1;
            this.label4.Text = "Check this option if you want the program to display a hint if you hover the mouse over a control or field.";
            this.groupBox4.Location = new Point(8, 0x1a8);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(0x1c0, 0x48);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.label5.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label5.Location = new Point(40, 0x1c8);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x198, 0x20);
            this.label5.TabIndex = 1;
            this.label5.Text = "If you live in Northern Ireland, you will want to check this option to tell the program to leave out all questions that do not apply in your country.";
            this.cbOmitNI.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbOmitNI.Location = new Point(0x10, 0x1b0);
            this.cbOmitNI.Name = "cbOmitNI";
            this.cbOmitNI.Size = new Size(0x188, 0x18);
            this.cbOmitNI.TabIndex = 0;
            this.cbOmitNI.Text = "Omit questions that won't be asked in Northern Ireland";
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new Point(0x1d8, 0x1c8);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x48, 0x20);
            this.button1.TabIndex = 3;
            this.button1.Text = "Close";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.groupBox5.Location = new Point(8, 0x10);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(0x1c0, 0x48);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.cbScoreLastQuestion.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbScoreLastQuestion.Location = new Point(0x10, 0x18);
            this.cbScoreLastQuestion.Name = "cbScoreLastQuestion";
            this.cbScoreLastQuestion.Size = new Size(0xf8, 0x18);
            this.cbScoreLastQuestion.TabIndex = 0;
            this.cbScoreLastQuestion.Text = "Show result of previous question";
            this.label6.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.Location = new Point(40, 0x30);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x180, 0x20);
            this.label6.TabIndex = 1;
            this.label6.Text = "Check this option if you want AutoTest to indicate how you scored on the previous question (not timed tests)";
            this.cbVoiceOver.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.cbVoiceOver.Location = new Point(0x10, 0x158);
            this.cbVoiceOver.Name = "cbVoiceOver";
            this.cbVoiceOver.Size = new Size(0x188, 0x18);
            this.cbVoiceOver.TabIndex = 0;
            this.cbVoiceOver.Text = "Turn on voice over for questions and answers";
            this.groupBox6.Location = new Point(8, 0x150);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(0x1c0, 80);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.lblVoiceOver.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblVoiceOver.Location = new Point(40, 0x170);
            this.lblVoiceOver.Name = "lblVoiceOver";
            this.lblVoiceOver.Size = new Size(0x198, 0x20);
            this.lblVoiceOver.TabIndex = 1;
            this.lblVoiceOver.Text = "If a voice over language has been selected for you, check this option to activate it.  You can then click on a question or answer to hear it spoken.";
            base.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.button1;
            base.ClientSize = new Size(0x228, 0x1ff);
            base.Controls.AddRange(new Control[] { this.button1, this.label1, this.cbDoubleClick, this.groupBox1, this.cbToolTips, this.groupBox2, this.cbComplCheck, this.label3, this.label4, this.groupBox3, this.label5, this.cbOmitNI, this.groupBox4, this.cbScoreLastQuestion, this.label6, this.groupBox5, this.cbVoiceOver, this.lblVoiceOver, this.groupBox6 });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormOptions";
            this.Text = "Options";
            this.groupBox2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Runs for the Close button and also for Escape, because the same button is the
        /// CancelButton, so both save. Closing with the title-bar button skips this handler and
        /// saves nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.m_oLearner.Options.DoubleClickToNext = this.cbDoubleClick.CheckState == CheckState.Checked;
            this.m_oLearner.Options.ToolTips = this.cbToolTips.CheckState == CheckState.Checked;
            this.m_oLearner.Options.OmitCompletionCheck = this.cbComplCheck.CheckState == CheckState.Checked;
            this.m_oLearner.Options.NorthernIreland = this.cbOmitNI.CheckState == CheckState.Checked;
            this.m_oLearner.Options.ScoreLastQuestion = this.cbScoreLastQuestion.CheckState == CheckState.Checked;
            this.m_oLearner.Options.VoiceOver = this.cbVoiceOver.CheckState == CheckState.Checked;
        }

        public CLearner Learner
        {
            set
            {
                this.m_oLearner = value;
                this.cbDoubleClick.Checked = this.m_oLearner.Options.DoubleClickToNext;
                this.cbToolTips.Checked = this.m_oLearner.Options.ToolTips;
                this.cbComplCheck.Checked = this.m_oLearner.Options.OmitCompletionCheck;
                this.cbOmitNI.Checked = this.m_oLearner.Options.NorthernIreland;
                this.cbScoreLastQuestion.Checked = this.m_oLearner.Options.ScoreLastQuestion;
                // Without a VoiceOver object the box is cleared and greyed out, so the user can't
                // turn it on and Close saves the VoiceOver option as false.
                if (this.m_oLearner.VoiceOver == null)
                {
                    this.cbVoiceOver.Checked = false;
                    this.cbVoiceOver.Enabled = false;
                    this.lblVoiceOver.Enabled = false;
                }
                else
                {
                    this.cbVoiceOver.Enabled = true;
                    this.lblVoiceOver.Enabled = true;
                    this.cbVoiceOver.Checked = this.m_oLearner.Options.VoiceOver;
                }
            }
        }
    }
}
