/*
 * The entry page FormMain shows when the program starts. Its one button leads on to the logon:
 * it raises m_evLogon with no learner, which FormMain answers by opening FormLogon.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class FormEntry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Button btnContinue;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Raised by the Continue button with a learner of null, which asks FormMain for the logon
		/// form.
		/// </summary>
		public event LogonEventHandler m_evLogon;

		public FormEntry()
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
			this.lblText = new System.Windows.Forms.Label();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(40, 80);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(700, 48);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "AutoTest";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblText
			// 
			this.lblText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblText.Location = new System.Drawing.Point(40, 144);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(700, 48);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "Practice for the driving theory test";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnContinue
			// 
			this.btnContinue.BackColor = System.Drawing.Color.PaleGreen;
			this.btnContinue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnContinue.Location = new System.Drawing.Point(330, 240);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(120, 40);
			this.btnContinue.TabIndex = 2;
			this.btnContinue.Text = "Continue";
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// FormEntry
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.HighlightText;
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.ControlBox = false;
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FormEntry";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "AutoTest";
			this.Load += new System.EventHandler(this.FormEntry_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void FormEntry_Load(object sender, System.EventArgs e)
		{
			// Stretches the form over its parent's client area instead of the 790 by 512 design
			// size; Parent must already be set when Load runs.
			Size = Parent.ClientSize;
		}

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
			// With no handler attached the click does nothing; the new arguments are left empty.
			if (m_evLogon != null)
			{
				m_evLogon(this, new AutoTestEventArgs());
			}
		}
	}
}
