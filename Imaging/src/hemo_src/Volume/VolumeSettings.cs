/*
 * Keeps the pixel and slice sizes for volume estimates in static fields, so every reader sees the
 * same values through the static properties. The user enters either the pixel area or its width
 * and height; Apply parses them, derives the rest, writes all of them back and shows the volume
 * from Form1.mainForm.evaluateVolume. The checkbox picks which inputs are editable. SliceAreaInfo
 * pairs a slice's pixel area with its outline point count.
 */
using System;

namespace scans
{
	public class VolumeSettings : DockDotNET.DockWindow
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button FormAcceptButton;
		private System.Windows.Forms.TextBox PixelArea;
		private System.Windows.Forms.TextBox SlicesStep;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox VolumeValue;
		private System.Windows.Forms.Label label3;
		internal System.Windows.Forms.ComboBox SlicesList;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ToolTip FormToolTip;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox WidthPixelSize;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox HeightPixelSize;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox PixelAreaByComponents;
		private System.ComponentModel.IContainer components;

		public System.Collections.ArrayList sliceAreaInfo = new System.Collections.ArrayList();		
		/// <summary>
		/// Shared by all instances and starting at 1: h is the slice step, and w and l are the
		/// pixel width and height, in mm per the labels.
		/// </summary>
		static private double pixelArea = 1;
		static private double h = 1;
		static private double w = 1;
		static private double l = 1;

		public VolumeSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			DockType = DockDotNET.DockContainerType.Hideable;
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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.FormAcceptButton = new System.Windows.Forms.Button();
			this.PixelArea = new System.Windows.Forms.TextBox();
			this.SlicesStep = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.VolumeValue = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SlicesList = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.FormToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.label8 = new System.Windows.Forms.Label();
			this.WidthPixelSize = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.HeightPixelSize = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.PixelAreaByComponents = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 66);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Area in one pixel";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 171);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(102, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "Step between slices";
			// 
			// FormAcceptButton
			// 
			this.FormAcceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.FormAcceptButton.Location = new System.Drawing.Point(42, 198);
			this.FormAcceptButton.Name = "FormAcceptButton";
			this.FormAcceptButton.Size = new System.Drawing.Size(139, 24);
			this.FormAcceptButton.TabIndex = 15;
			this.FormAcceptButton.Text = "Apply and Estimate";
			this.FormAcceptButton.Click += new System.EventHandler(this.FormAcceptButton_Click);
			// 
			// PixelArea
			// 
			this.PixelArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PixelArea.Location = new System.Drawing.Point(107, 62);
			this.PixelArea.Name = "PixelArea";
			this.PixelArea.Size = new System.Drawing.Size(80, 20);
			this.PixelArea.TabIndex = 3;
			this.PixelArea.Text = "1";
			// 
			// SlicesStep
			// 
			this.SlicesStep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.SlicesStep.Location = new System.Drawing.Point(107, 167);
			this.SlicesStep.Name = "SlicesStep";
			this.SlicesStep.Size = new System.Drawing.Size(80, 20);
			this.SlicesStep.TabIndex = 13;
			this.SlicesStep.Text = "0.01";
			this.SlicesStep.TextChanged += new System.EventHandler(this.SlicesStep_TextChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(187, 66);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(26, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "mm²";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(188, 171);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(23, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "mm";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(4, 236);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 13);
			this.label6.TabIndex = 16;
			this.label6.Text = "Resulting volume";
			this.label6.Click += new System.EventHandler(this.label6_Click);
			// 
			// VolumeValue
			// 
			this.VolumeValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.VolumeValue.Enabled = false;
			this.VolumeValue.Location = new System.Drawing.Point(106, 232);
			this.VolumeValue.Name = "VolumeValue";
			this.VolumeValue.Size = new System.Drawing.Size(80, 20);
			this.VolumeValue.TabIndex = 17;
			this.VolumeValue.Text = "Not defined";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(186, 236);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(26, 13);
			this.label3.TabIndex = 18;
			this.label3.Text = "mm³";
			// 
			// SlicesList
			// 
			this.SlicesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SlicesList.FormattingEnabled = true;
			this.SlicesList.Location = new System.Drawing.Point(7, 33);
			this.SlicesList.Name = "SlicesList";
			this.SlicesList.Size = new System.Drawing.Size(204, 21);
			this.SlicesList.TabIndex = 1;
			this.FormToolTip.SetToolTip(this.SlicesList, "World, you can see me!");
			this.SlicesList.MouseEnter += new System.EventHandler(this.SlicesList_MouseEnter);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(4, 14);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(206, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Slices: (area in pixels; outline points count)";
			// 
			// FormToolTip
			// 
			this.FormToolTip.AutomaticDelay = 5000;
			this.FormToolTip.AutoPopDelay = 5000;
			this.FormToolTip.InitialDelay = 5000;
			this.FormToolTip.IsBalloon = true;
			this.FormToolTip.ReshowDelay = 3000;
			this.FormToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.FormToolTip.ToolTipTitle = "Slices set";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(188, 116);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(23, 13);
			this.label8.TabIndex = 8;
			this.label8.Text = "mm";
			// 
			// WidthPixelSize
			// 
			this.WidthPixelSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.WidthPixelSize.Enabled = false;
			this.WidthPixelSize.Location = new System.Drawing.Point(107, 112);
			this.WidthPixelSize.Name = "WidthPixelSize";
			this.WidthPixelSize.Size = new System.Drawing.Size(80, 20);
			this.WidthPixelSize.TabIndex = 7;
			this.WidthPixelSize.Text = "1";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(4, 116);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(80, 13);
			this.label9.TabIndex = 6;
			this.label9.Text = "Width pixel size";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(188, 139);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(23, 13);
			this.label10.TabIndex = 11;
			this.label10.Text = "mm";
			// 
			// HeightPixelSize
			// 
			this.HeightPixelSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.HeightPixelSize.Enabled = false;
			this.HeightPixelSize.Location = new System.Drawing.Point(107, 135);
			this.HeightPixelSize.Name = "HeightPixelSize";
			this.HeightPixelSize.Size = new System.Drawing.Size(80, 20);
			this.HeightPixelSize.TabIndex = 10;
			this.HeightPixelSize.Text = "1";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(4, 139);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(83, 13);
			this.label11.TabIndex = 9;
			this.label11.Text = "Height pixel size";
			// 
			// PixelAreaByComponents
			// 
			this.PixelAreaByComponents.AutoSize = true;
			this.PixelAreaByComponents.Location = new System.Drawing.Point(7, 89);
			this.PixelAreaByComponents.Name = "PixelAreaByComponents";
			this.PixelAreaByComponents.Size = new System.Drawing.Size(152, 17);
			this.PixelAreaByComponents.TabIndex = 5;
			this.PixelAreaByComponents.Text = "Specify by each dimension";
			this.PixelAreaByComponents.UseVisualStyleBackColor = true;
			this.PixelAreaByComponents.CheckedChanged += new System.EventHandler(this.PixelAreaByComponents_CheckedChanged);
			// 
			// VolumeSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(223, 263);
			this.Controls.Add(this.PixelAreaByComponents);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.HeightPixelSize);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.WidthPixelSize);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.SlicesList);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.VolumeValue);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.SlicesStep);
			this.Controls.Add(this.PixelArea);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.FormAcceptButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.IsVisible = true;
			this.Name = "VolumeSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Estimation: sizes and volume";
			this.Load += new System.EventHandler(this.VolumeSettings_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public static double Area
		{
			get
			{
				return pixelArea;
			}
		}

		public static double Step
		{
			get
			{
				return h;
			}
		}

		public static double PixelWidth
		{
			get
			{
				return w;
			}
		}

		public static double PixelHeight
		{
			get
			{
				return l;
			}
		}

		/// <summary>
		/// A parse failure anywhere resets all four values to 1, even those already assigned.
		/// Unchecked, the area gives a square pixel (area 4 gives w = l = 2); checked, width 0.5
		/// and height 2 give area 1. double.Parse follows the current culture's decimal separator.
		/// </summary>
		private void FormAcceptButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				h = double.Parse(SlicesStep.Text);

				if (PixelAreaByComponents.Checked)
				{
					w = double.Parse(WidthPixelSize.Text);
					l = double.Parse(HeightPixelSize.Text);

					pixelArea = w * l;
				}
				else
				{
					pixelArea = double.Parse(PixelArea.Text);
					w = l = Math.Sqrt(pixelArea);
				}
			}
			catch
			{
				pixelArea = 1.0d;
				h = 1.0d;
				w = 1.0d;
				l = 1.0d;
				System.Windows.Forms.MessageBox.Show("Each size must be a number: all sizes are set to 1.");
			}


			// Writes the stored values back, so the boxes show the 1 defaults after a failure.
			PixelArea.Text = pixelArea.ToString();
			SlicesStep.Text = h.ToString();

			WidthPixelSize.Text = w.ToString();
			HeightPixelSize.Text = l.ToString();

			// Runs after the statics are updated, so the estimate uses the new sizes.
			VolumeValue.Text = Form1.mainForm.evaluateVolume().ToString();
		}

		/// <summary>
		/// Only the area and step boxes are refilled from the statics; the width and height boxes
		/// keep their text.
		/// </summary>
		private void VolumeSettings_Load(object sender, System.EventArgs e)
		{
			PixelArea.Text = pixelArea.ToString();
			SlicesStep.Text = h.ToString();
		}

		private void SlicesStep_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void FormCancelButton_Click(object sender, System.EventArgs e)
		{
		}

		private void label6_Click(object sender, System.EventArgs e)
		{
		
		}

		private void SlicesList_MouseHover(object sender, System.EventArgs e)
		{
		}

		private void SlicesList_MouseEnter(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Exactly one input mode is editable; the designer starts width and height disabled, which
		/// matches the unchecked box.
		/// </summary>
		private void PixelAreaByComponents_CheckedChanged(object sender, System.EventArgs e)
		{
			PixelArea.Enabled = !PixelAreaByComponents.Checked;

			WidthPixelSize.Enabled = PixelAreaByComponents.Checked;
			HeightPixelSize.Enabled = PixelAreaByComponents.Checked;
		}

		private void btnViewChart_Click(object sender, System.EventArgs e)
		{			
				
		}
	}

	/// <summary>
	/// Pairs one slice's area in pixels with its outline point count; ToString gives the "(area;
	/// count)" form that label7 describes.
	/// </summary>
	public class SliceAreaInfo
	{
		public double area;
		public double pointCount;

		public SliceAreaInfo(double area, double pointCount)
		{
			this.area = area;
			this.pointCount = pointCount;
		}

		public override string ToString()
		{
			return "(" + area + "; " + pointCount + ")";
		}
	}
}
