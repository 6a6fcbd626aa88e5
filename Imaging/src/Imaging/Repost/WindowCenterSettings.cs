using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EltaTix;

namespace scans
{
	/// <summary>
	/// Dialog for adjusting the window and center of the displayed image.
	/// </summary>
	public class WindowCenterSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox Autodisplay;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button FormDisplayButton;
		private System.Windows.Forms.Button FormCancelButton;
		private System.Windows.Forms.Button FormAcceptButton;
		private System.Windows.Forms.TrackBar LeftColor;
		private System.Windows.Forms.TrackBar CenterColor;
		private System.Windows.Forms.TrackBar RightColor;
		private System.Windows.Forms.Label RightColorLabel;
		private System.Windows.Forms.Label CenterColorLabel;
		private System.Windows.Forms.Label LeftColorLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private int left;
		private int center = 175;
		private int right = 350;
		private WindowCenterChanged ac;
		public WindowCenterSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Autodisplay = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.LeftColor = new System.Windows.Forms.TrackBar();
            this.CenterColor = new System.Windows.Forms.TrackBar();
            this.RightColor = new System.Windows.Forms.TrackBar();
            this.FormDisplayButton = new System.Windows.Forms.Button();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormAcceptButton = new System.Windows.Forms.Button();
            this.RightColorLabel = new System.Windows.Forms.Label();
            this.CenterColorLabel = new System.Windows.Forms.Label();
            this.LeftColorLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.LeftColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightColor)).BeginInit();
            this.SuspendLayout();
            // 
            // Autodisplay
            // 
            this.Autodisplay.Checked = true;
            this.Autodisplay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Autodisplay.Location = new System.Drawing.Point(16, 112);
            this.Autodisplay.Name = "Autodisplay";
            this.Autodisplay.Size = new System.Drawing.Size(104, 24);
            this.Autodisplay.TabIndex = 6;
            this.Autodisplay.Text = "Autodisplay";
            this.Autodisplay.CheckedChanged += new System.EventHandler(this.Autodisplay_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.TabIndex = 20;
            this.label3.Text = "White ends";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 19;
            this.label2.Text = "Center";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 18;
            this.label1.Text = "Black starts";
            // 
            // LeftColor
            // 
            this.LeftColor.Location = new System.Drawing.Point(72, 0);
            this.LeftColor.Maximum = 1000;
            this.LeftColor.Minimum = -1000;
            this.LeftColor.Name = "LeftColor";
            this.LeftColor.Size = new System.Drawing.Size(352, 42);
            this.LeftColor.TabIndex = 21;
            this.LeftColor.TickFrequency = 25;
            this.LeftColor.ValueChanged += new System.EventHandler(this.LeftColor_ValueChanged);
            // 
            // CenterColor
            // 
            this.CenterColor.Location = new System.Drawing.Point(72, 32);
            this.CenterColor.Maximum = 1000;
            this.CenterColor.Minimum = -1000;
            this.CenterColor.Name = "CenterColor";
            this.CenterColor.Size = new System.Drawing.Size(352, 42);
            this.CenterColor.TabIndex = 22;
            this.CenterColor.TickFrequency = 25;
            this.CenterColor.Value = 175;
            this.CenterColor.ValueChanged += new System.EventHandler(this.CenterColor_ValueChanged);
            // 
            // RightColor
            // 
            this.RightColor.Location = new System.Drawing.Point(72, 64);
            this.RightColor.Maximum = 1000;
            this.RightColor.Minimum = -1000;
            this.RightColor.Name = "RightColor";
            this.RightColor.Size = new System.Drawing.Size(352, 42);
            this.RightColor.TabIndex = 23;
            this.RightColor.TickFrequency = 25;
            this.RightColor.Value = 350;
            this.RightColor.ValueChanged += new System.EventHandler(this.RightColor_ValueChanged);
            this.RightColor.Scroll += new System.EventHandler(this.RightColor_Scroll);
            // 
            // FormDisplayButton
            // 
            this.FormDisplayButton.Enabled = false;
            this.FormDisplayButton.Location = new System.Drawing.Point(200, 112);
            this.FormDisplayButton.Name = "FormDisplayButton";
            this.FormDisplayButton.Size = new System.Drawing.Size(80, 24);
            this.FormDisplayButton.TabIndex = 26;
            this.FormDisplayButton.Text = "Display";
            this.FormDisplayButton.Click += new System.EventHandler(this.FormDisplayButton_Click);
            // 
            // FormCancelButton
            // 
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.FormCancelButton.Location = new System.Drawing.Point(392, 112);
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.Size = new System.Drawing.Size(80, 24);
            this.FormCancelButton.TabIndex = 25;
            this.FormCancelButton.Text = "Cancel";
            this.FormCancelButton.Click += new System.EventHandler(this.FormCancelButton_Click);
            // 
            // FormAcceptButton
            // 
            this.FormAcceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.FormAcceptButton.Location = new System.Drawing.Point(304, 112);
            this.FormAcceptButton.Name = "FormAcceptButton";
            this.FormAcceptButton.Size = new System.Drawing.Size(80, 24);
            this.FormAcceptButton.TabIndex = 24;
            this.FormAcceptButton.Text = "Accept";
            // 
            // RightColorLabel
            // 
            this.RightColorLabel.Location = new System.Drawing.Point(424, 72);
            this.RightColorLabel.Name = "RightColorLabel";
            this.RightColorLabel.Size = new System.Drawing.Size(64, 16);
            this.RightColorLabel.TabIndex = 29;
            this.RightColorLabel.Text = "350";
            // 
            // CenterColorLabel
            // 
            this.CenterColorLabel.Location = new System.Drawing.Point(424, 40);
            this.CenterColorLabel.Name = "CenterColorLabel";
            this.CenterColorLabel.Size = new System.Drawing.Size(64, 16);
            this.CenterColorLabel.TabIndex = 28;
            this.CenterColorLabel.Text = "175";
            // 
            // LeftColorLabel
            // 
            this.LeftColorLabel.Location = new System.Drawing.Point(424, 8);
            this.LeftColorLabel.Name = "LeftColorLabel";
            this.LeftColorLabel.Size = new System.Drawing.Size(64, 16);
            this.LeftColorLabel.TabIndex = 27;
            this.LeftColorLabel.Text = "0";
            // 
            // WindowCenterSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 146);
            this.Controls.Add(this.RightColorLabel);
            this.Controls.Add(this.CenterColorLabel);
            this.Controls.Add(this.LeftColorLabel);
            this.Controls.Add(this.FormDisplayButton);
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormAcceptButton);
            this.Controls.Add(this.RightColor);
            this.Controls.Add(this.CenterColor);
            this.Controls.Add(this.LeftColor);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Autodisplay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WindowCenterSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WindowCenterSettings";
            ((System.ComponentModel.ISupportInitialize)(this.LeftColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CenterColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightColor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		private void showTrackBarValue(TrackBar bar, Label label)
		{
			label.Text = bar.Value.ToString();
		}

		private void LeftColor_ValueChanged(object sender, EventArgs e)
		{
			showTrackBarValue (LeftColor, LeftColorLabel);

			if (CenterColor.Value < LeftColor.Value)
			{
				CenterColor.Value = LeftColor.Value;
			}
			else
			{
				if (Autodisplay.Checked)
					FormDisplayButton_Click (null, null);
			}
		}

		private void CenterColor_ValueChanged(object sender, EventArgs e)
		{
			showTrackBarValue (CenterColor, CenterColorLabel);

			if (CenterColor.Value < LeftColor.Value)
			{
				LeftColor.Value = CenterColor.Value;
			}
			else if (RightColor.Value < CenterColor.Value)
			{
				RightColor.Value = CenterColor.Value;
			}
			else
			{
				if (Autodisplay.Checked)
					FormDisplayButton_Click (null, null);
			}
		}

		public event WindowCenterChanged OnWindowCenterChanged
		{
			add { ac += value; }
			remove { ac -= value; }
		}

		private void RightColor_ValueChanged(object sender, EventArgs e)
		{
			if (RightColor.Value < CenterColor.Value)
			{
				CenterColor.Value = RightColor.Value;
			}
			else
			{
				if (Autodisplay.Checked)
					FormDisplayButton_Click (null, null);
			}
			showTrackBarValue (RightColor, RightColorLabel);
		}

		private void Autodisplay_CheckedChanged(object sender, EventArgs e)
		{
			FormDisplayButton.Enabled = ! Autodisplay.Checked;
		}

		private void FormDisplayButton_Click(object sender, EventArgs e)
		{
			if (ac != null)
			{
				left = LeftColor.Value;
				center = CenterColor.Value;
				right = RightColor.Value;
				ac (left, center, right);
			}
		}

		private void RightColor_Scroll(object sender, EventArgs e)
		{
		}

		private void FormCancelButton_Click(object sender, EventArgs e)
		{
		}

	}
}
