/*
 * Asks for the learner's name and password. A name with a learner file (Name + ".lnr", written by
 * FormMain_Closing) loads that learner, whose password must match; a new name makes a new learner
 * for the shipped question bank. Either way m_evLogon carries the learner to FormMain.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;

	public class FormLogon : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnLogon;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The question bank a new learner studies, in the working folder.
		/// </summary>
		private const string m_sQuestionBankFile = "QuestionBank.xml";

		/// <summary>
		/// Raised with the learner once the name and password are accepted.
		/// </summary>
		public event LogonEventHandler m_evLogon;

		public FormLogon()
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnLogon = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(200, 80);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Log on";
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblName.Location = new System.Drawing.Point(200, 136);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 24);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(304, 136);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 20);
			this.txtName.TabIndex = 2;
			// 
			// lblPassword
			// 
			this.lblPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPassword.Location = new System.Drawing.Point(200, 176);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(100, 24);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(304, 176);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(200, 20);
			this.txtPassword.TabIndex = 4;
			// 
			// btnLogon
			// 
			this.btnLogon.BackColor = System.Drawing.Color.PaleGreen;
			this.btnLogon.Location = new System.Drawing.Point(304, 224);
			this.btnLogon.Name = "btnLogon";
			this.btnLogon.Size = new System.Drawing.Size(96, 32);
			this.btnLogon.TabIndex = 5;
			this.btnLogon.Text = "Log on";
			this.btnLogon.Click += new System.EventHandler(this.btnLogon_Click);
			// 
			// FormLogon
			// 
			this.AcceptButton = this.btnLogon;
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.HighlightText;
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.ControlBox = false;
			this.Controls.Add(this.btnLogon);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FormLogon";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Log on";
			this.Load += new System.EventHandler(this.FormLogon_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void FormLogon_Load(object sender, System.EventArgs e)
		{
			// Stretches the form over its parent's client area; Parent must already be set when
			// Load runs.
			Size = Parent.ClientSize;
		}

		private void btnLogon_Click(object sender, System.EventArgs e)
		{
			// The name is trimmed, so a name typed with spaces around it finds the same file, but
			// the password is used exactly as typed.
			string sName = txtName.Text.Trim();
			if (sName == "")
			{
				MessageBox.Show("Please enter your name");
				return;
			}
			CLearner oLearner;
			// A relative path, so the learner file is looked for in the working folder.
			string sFileName = sName + ".lnr";
			if (File.Exists(sFileName))
			{
				// The finally block closes the stream whether or not the read succeeds.
				FileStream fs = new FileStream(sFileName, FileMode.Open);
				try
				{
					BinaryFormatter bf = new BinaryFormatter();
					oLearner = (CLearner)bf.Deserialize(fs);
				}
				catch (SerializationException ex)
				{
					// Only a SerializationException is reported here, and the logon then stops
					// with no learner; other exceptions are not caught.
					MessageBox.Show("Could not read your records. Reason: " + ex.Message);
					return;
				}
				finally
				{
					fs.Close();
				}
				// An exact, case-sensitive comparison made after the file is read; a mismatch
				// stops the logon without raising m_evLogon.
				if (oLearner.Password != txtPassword.Text)
				{
					MessageBox.Show("The password is not correct");
					return;
				}
			}
			else
			{
				// Nothing is written to disk here, and the typed password is taken as it is, even
				// if empty.
				oLearner = new CLearner();
				oLearner.Name = sName;
				oLearner.Password = txtPassword.Text;
				oLearner.FileName = sFileName;
				oLearner.QuestionBankFile = m_sQuestionBankFile;
				oLearner.VoiceOverLanguage = "en";
			}
			AutoTestEventArgs oEventArgs = new AutoTestEventArgs();
			oEventArgs.Learner = oLearner;
			// With no handler attached the accepted learner goes nowhere.
			if (m_evLogon != null)
			{
				m_evLogon(this, oEventArgs);
			}
		}
	}
}
