using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace scans
{
	public class frmMonitor : DockDotNET.DockWindow
	{
		public CheckedImage.ProcessMonitorGrid processMonitorGrid;
		private System.ComponentModel.IContainer components;

		public frmMonitor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose call releases the designer components; the finalizer path
			// skips managed objects.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs on both paths so the dock window always releases its own resources.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.processMonitorGrid = new CheckedImage.ProcessMonitorGrid();
            this.SuspendLayout();
            // 
            // processMonitorGrid
            // 
            this.processMonitorGrid.Count = 0;
            this.processMonitorGrid.Location = new System.Drawing.Point(0, 0);
            this.processMonitorGrid.Name = "processMonitorGrid";
            this.processMonitorGrid.Size = new System.Drawing.Size(229, 364);
            this.processMonitorGrid.TabIndex = 21;
            // 
            // frmMonitor
            // 
            this.ClientSize = new System.Drawing.Size(232, 368);
            this.Controls.Add(this.processMonitorGrid);
            this.DockType = DockDotNET.DockContainerType.Hideable;
            this.HideOnClose = true;
            this.IsVisible = true;
            this.Name = "frmMonitor";
            this.Text = "Images processing monitor";
            this.ResumeLayout(false);

		}
		#endregion


	}
}
