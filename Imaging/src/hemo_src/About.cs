using System.Windows.Forms;

namespace scans
{
	/// <summary>
	/// The About dialog: the program's name and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Button FormAcceptButton;

		public About()
		{
			InitializeComponent();
			NameLabel.Text = Form1.mainForm.Text;
			VersionLabel.Text = "Version " + Application.ProductVersion;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.NameLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.FormAcceptButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// NameLabel
			// 
			this.NameLabel.Location = new System.Drawing.Point(16, 16);
			this.NameLabel.Name = "NameLabel";
			this.NameLabel.Size = new System.Drawing.Size(320, 16);
			// 
			// VersionLabel
			// 
			this.VersionLabel.Location = new System.Drawing.Point(16, 40);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(320, 16);
			// 
			// FormAcceptButton
			// 
			this.FormAcceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.FormAcceptButton.Location = new System.Drawing.Point(256, 72);
			this.FormAcceptButton.Name = "FormAcceptButton";
			this.FormAcceptButton.Size = new System.Drawing.Size(80, 24);
			this.FormAcceptButton.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.FormAcceptButton;
			this.ClientSize = new System.Drawing.Size(352, 108);
			this.Controls.Add(this.NameLabel);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.FormAcceptButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
