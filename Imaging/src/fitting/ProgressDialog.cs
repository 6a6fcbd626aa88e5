using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace scans
{
	/// <summary>
	/// Summary description for inputbox.
	/// </summary>
	public class inputbox : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TrackBar trackP;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public inputbox()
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
            this.trackP = new System.Windows.Forms.TrackBar();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trackP)).BeginInit();
            this.SuspendLayout();
            // 
            // trackP
            // 
            this.trackP.Location = new System.Drawing.Point(8, 8);
            this.trackP.Maximum = 100;
            this.trackP.Name = "trackP";
            this.trackP.Size = new System.Drawing.Size(264, 42);
            this.trackP.SmallChange = 3;
            this.trackP.TabIndex = 0;
            this.trackP.TickFrequency = 3;
            this.trackP.Value = 20;
            this.trackP.ValueChanged += new System.EventHandler(this.trackP_ValueChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(200, 64);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            // 
            // inputbox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(280, 93);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.trackP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "inputbox";
            this.Text = "Value: 20%";
            ((System.ComponentModel.ISupportInitialize)(this.trackP)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void trackP_ValueChanged(object sender, System.EventArgs e)
		{
			this.Text = "Value: " + trackP.Value + "%";		
		}
	}
}
