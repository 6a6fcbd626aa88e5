using System;
using System.Windows.Forms;

namespace scans
{
	/// <summary>
	/// Dialog for the threshold of the Autoselect tool.
	/// </summary>
	public class AutoSegmentSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar ThresholdBar;
		private System.Windows.Forms.Label ThresholdLabel;
		private System.Windows.Forms.Button FormAcceptButton;
		private System.Windows.Forms.Button FormCancelButton;
		private ThresholdChanged tc;

		public AutoSegmentSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.ThresholdBar = new System.Windows.Forms.TrackBar();
			this.ThresholdLabel = new System.Windows.Forms.Label();
			this.FormAcceptButton = new System.Windows.Forms.Button();
			this.FormCancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.ThresholdBar)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Threshold";
			// 
			// ThresholdBar
			// 
			this.ThresholdBar.Location = new System.Drawing.Point(72, 0);
			this.ThresholdBar.Maximum = 255;
			this.ThresholdBar.Minimum = 0;
			this.ThresholdBar.Name = "ThresholdBar";
			this.ThresholdBar.Size = new System.Drawing.Size(352, 42);
			this.ThresholdBar.TickFrequency = 5;
			this.ThresholdBar.Value = 20;
			this.ThresholdBar.ValueChanged += new System.EventHandler(this.ThresholdBar_ValueChanged);
			// 
			// ThresholdLabel
			// 
			this.ThresholdLabel.Location = new System.Drawing.Point(424, 8);
			this.ThresholdLabel.Name = "ThresholdLabel";
			this.ThresholdLabel.Size = new System.Drawing.Size(48, 16);
			this.ThresholdLabel.Text = "20";
			// 
			// FormAcceptButton
			// 
			this.FormAcceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.FormAcceptButton.Location = new System.Drawing.Point(304, 48);
			this.FormAcceptButton.Name = "FormAcceptButton";
			this.FormAcceptButton.Size = new System.Drawing.Size(80, 24);
			this.FormAcceptButton.Text = "Accept";
			// 
			// FormCancelButton
			// 
			this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.FormCancelButton.Location = new System.Drawing.Point(392, 48);
			this.FormCancelButton.Name = "FormCancelButton";
			this.FormCancelButton.Size = new System.Drawing.Size(80, 24);
			this.FormCancelButton.Text = "Cancel";
			// 
			// AutoSegmentSettings
			// 
			this.AcceptButton = this.FormAcceptButton;
			this.CancelButton = this.FormCancelButton;
			this.ClientSize = new System.Drawing.Size(480, 82);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ThresholdBar);
			this.Controls.Add(this.ThresholdLabel);
			this.Controls.Add(this.FormAcceptButton);
			this.Controls.Add(this.FormCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AutoSegmentSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AutoSegmentSettings";
			this.Shown += new System.EventHandler(this.AutoSegmentSettings_Shown);
			((System.ComponentModel.ISupportInitialize)(this.ThresholdBar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public event ThresholdChanged OnThresholdChanged
		{
			add { tc += value; }
			remove { tc -= value; }
		}

		private void ApplyThreshold()
		{
			if (tc != null)
			{
				tc(ThresholdBar.Value);
			}
		}

		private void AutoSegmentSettings_Shown(object sender, EventArgs e)
		{
			ApplyThreshold();
		}

		private void ThresholdBar_ValueChanged(object sender, EventArgs e)
		{
			ThresholdLabel.Text = ThresholdBar.Value.ToString();
			ApplyThreshold();
		}
	}
}
