using System.Windows.Forms;

namespace CheckedImage
{
	/// <summary>
	/// The images processing monitor: one row an image, with its selection.
	/// </summary>
	public class ProcessMonitorGrid : UserControl
	{
		public delegate void CloseImage(int index);

		public CloseImage onCloseImage;
		private DataGridView grid = new DataGridView();

		public ProcessMonitorGrid()
		{
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.Columns.Add("Image", "Image");
			grid.Columns.Add(new DataGridViewCheckBoxColumn());
			grid.Columns[1].HeaderText = "Selected";
			Controls.Add(grid);
		}

		public int Count
		{
			get { return grid.Rows.Count; }
			set
			{
				grid.Rows.Clear();
				for (int i = 0; i < value; i++)
				{
					grid.Rows.Add("Image " + (i + 1), false);
				}
			}
		}

		public bool getSelected(int i)
		{
			return (bool)grid.Rows[i].Cells[1].Value;
		}

		public void setSelected(int i, bool selected)
		{
			grid.Rows[i].Cells[1].Value = selected;
		}
	}
}
