/*
 * Rebuilds a hazard perception clip from its decision table (admin, from Form1's Video...
 * button). Load lists the CSV files in the Video folder. Build reads the chosen one with
 * CHPClip.CreateFromCsvFile, names the clip after it, writes Video/<name>.bin with Serialize and
 * shows the table. A CSV that does not parse gives a message and nothing is written.
 */
namespace AutoTest
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	public class FormVideoSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbClips;
		private System.Windows.Forms.Button btnBuild;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.ListView lvTable;
		private System.ComponentModel.Container components = null;

		public FormVideoSetup()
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

		private void InitializeComponent()
		{
			this.lbClips = new System.Windows.Forms.ListBox();
			this.btnBuild = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lvTable = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lbClips
			// 
			this.lbClips.Location = new System.Drawing.Point(8, 8);
			this.lbClips.Name = "lbClips";
			this.lbClips.Size = new System.Drawing.Size(120, 212);
			this.lbClips.Sorted = true;
			this.lbClips.TabIndex = 0;
			// 
			// btnBuild
			// 
			this.btnBuild.Location = new System.Drawing.Point(8, 232);
			this.btnBuild.Name = "btnBuild";
			this.btnBuild.Size = new System.Drawing.Size(120, 23);
			this.btnBuild.TabIndex = 1;
			this.btnBuild.Text = "Build clip";
			this.btnBuild.Click += new System.EventHandler(this.btnBuild_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(8, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(120, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// lvTable
			// 
			foreach (string sColumn in new string[] { "Label", "Event", "Value", "Next true", "Next false", "Pop label", "Action", "Value", "End stop" })
				this.lvTable.Columns.Add(sColumn, 82, System.Windows.Forms.HorizontalAlignment.Left);
			this.lvTable.FullRowSelect = true;
			this.lvTable.GridLines = true;
			this.lvTable.Location = new System.Drawing.Point(136, 8);
			this.lvTable.Name = "lvTable";
			this.lvTable.Size = new System.Drawing.Size(756, 448);
			this.lvTable.TabIndex = 3;
			this.lvTable.View = System.Windows.Forms.View.Details;
			// 
			// FormVideoSetup
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(900, 464);
			this.Controls.Add(this.lvTable);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnBuild);
			this.Controls.Add(this.lbClips);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormVideoSetup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Video clip setup";
			this.Load += new System.EventHandler(this.FormVideoSetup_Load);
			this.ResumeLayout(false);
		}

		private void FormVideoSetup_Load(object sender, System.EventArgs e)
		{
			// The relative Video path resolves against the working directory; entries are bare
			// file names, and lbClips is sorted, so they appear in alphabetical order.
			foreach (string sFile in Directory.GetFiles("Video", "*.csv"))
				lbClips.Items.Add(Path.GetFileNameWithoutExtension(sFile));
		}

		private void btnBuild_Click(object sender, System.EventArgs e)
		{
			string sName = (string)lbClips.SelectedItem;
			// Any exception from reading, serializing or listing the clip is caught here and shown
			// with its message, so a bad file does not close the dialog.
			try
			{
				CHPClip oClip = CHPClip.CreateFromCsvFile(sName);
				oClip.VideoFileName = sName;
				// The table is listed only when Serialize reports success; a false result gives no
				// message and leaves the list view as it was.
				if (oClip.Serialize())
					oClip.DecisionTable.FillListView(lvTable);
			}
			catch (Exception ex)
			{
				MessageBox.Show("The decision table " + sName + " cannot be read: " + ex.Message);
			}
		}
	}
}
