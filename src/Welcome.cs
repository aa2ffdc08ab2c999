/*
 * The welcome page FormMain shows after a learner logs on and whenever a screen returns to it. It
 * only describes the toolbar above it.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Has no state or events; it is laid out for a 790 by 512 client area and placed at 0,0 by
	/// hand rather than centred.
	/// </summary>
	public class Welcome : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblText;
		private System.ComponentModel.IContainer components = null;

		public Welcome()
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
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(40, 40);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(700, 40);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Welcome to AutoTest";
			// 
			// lblText
			// 
			this.lblText.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblText.Location = new System.Drawing.Point(40, 96);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(700, 240);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "Choose from the buttons above:\n\n" +
				"Information - about the program and the theory test\n" +
				"Question bank - study, search and look up the questions\n" +
				"Mock test - take a test just like the real thing\n" +
				"Progress - your test results, repeats and error reviews\n" +
				"Options - how you work with the questions\n" +
				"Hazard perception - practice clips, if installed\n" +
				"Exit - save your records and close the program";
			// 
			// Welcome
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.HighlightText;
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.ControlBox = false;
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "Welcome";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Welcome";
			this.Load += new System.EventHandler(this.Welcome_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void Welcome_Load(object sender, System.EventArgs e)
		{
			// Stretches to the parent's client area, so it must be loaded inside a parent control;
			// the labels keep their fixed positions.
			Size = Parent.ClientSize;
		}
	}
}
