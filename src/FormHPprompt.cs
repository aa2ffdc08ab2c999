/*
 * Tells the learner that the hazard perception clips are not installed. FormMain shows it as a
 * dialog when the Video folder is missing, and OK closes it.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormHPprompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public FormHPprompt()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OK carries DialogResult.OK and is the accept button, so clicking it or pressing Enter
		/// closes the dialog with that result.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPrompt = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(16, 16);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(296, 40);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "The hazard perception clips are not installed on this computer.";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(124, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// FormHPprompt
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(328, 100);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormHPprompt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Hazard perception";
			this.ResumeLayout(false);
		}
	}
}
