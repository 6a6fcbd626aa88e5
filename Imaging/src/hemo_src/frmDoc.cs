using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EltaTix;
using CheckedImage;

namespace scans
{
	/// <summary>
	/// The document window of slices.
	/// </summary>
	public class frmDoc : DockDotNET.DockWindow
	{
		public frmDoc.ImagesPictureBox imageCheckCollection;

		public frmDoc()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.imageCheckCollection = new frmDoc.ImagesPictureBox();
			this.SuspendLayout();
			// 
			// imageCheckCollection
			// 
			this.imageCheckCollection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imageCheckCollection.Name = "imageCheckCollection";
			// 
			// frmDoc
			// 
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Controls.Add(this.imageCheckCollection);
			this.DockType = DockDotNET.DockContainerType.Document;
			this.Name = "frmDoc";
			this.Text = "Slices";
			this.ResumeLayout(false);
		}

		public void SetImageSources(ArrayList sources)
		{
			imageCheckCollection.InitImageSources(sources);
		}

		/// <summary>
		/// The grid of slices: DisplayWindowSize columns by rows at a time, more scroll.
		/// </summary>
		public class ImagesPictureBox : UserControl
		{
			public delegate void OnSelect(object sender, EventArgs e);

			public OnSelect onImageSelect;
			public ImageStatusChanged onImageStatusChanged;
			private ArrayList cells = new ArrayList();
			private ToolHandler toolHandler;
			private Size displayWindowSize = new Size(3, 2);
			private VScrollBar scrollBar = new VScrollBar();

			public ImagesPictureBox()
			{
				scrollBar.Dock = DockStyle.Right;
				scrollBar.ValueChanged += delegate { LayoutCells(); };
				Controls.Add(scrollBar);
			}

			public Size DisplayWindowSize
			{
				get { return displayWindowSize; }
				set
				{
					displayWindowSize = value;
					LayoutCells();
				}
			}

			public int Count
			{
				get { return cells.Count; }
			}

			private ImageCheck Cell(int i)
			{
				return (ImageCheck)cells[i];
			}

			public bool getSelected(int i)
			{
				return Cell(i).Checked;
			}

			public void setSelected(int i, bool selected)
			{
				Cell(i).Checked = selected;
			}

			public void setToolHandler(ToolHandler handler)
			{
				toolHandler = handler;
				foreach (ImageCheck cell in cells)
				{
					cell.toolHandler = handler;
				}
			}

			public void InitImageSources(ArrayList sources)
			{
				foreach (ImageCheck cell in cells)
				{
					Controls.Remove(cell);
					cell.Dispose();
				}
				cells.Clear();
				for (int i = 0; i < sources.Count; i++)
				{
					ImageCheck cell = new ImageCheck();
					cell.Index = i;
					cell.Caption = (i + 1).ToString();
					cell.toolHandler = toolHandler;
					cell.StatusChanged += new StatusChanged(OnCellStatusChanged);
					cell.Click += new EventHandler(OnCellClick);
					cells.Add(cell);
					Controls.Add(cell);
				}
				LayoutCells();
				for (int i = 0; i < sources.Count; i++)
				{
					Cell(i).Source = Displayable((ImageSource)sources[i], Cell(i).Size);
				}
			}

			/// <summary>
			/// A source with no pixels shows a NullSource of the cell's size.
			/// </summary>
			private static ImageSource Displayable(ImageSource source, Size size)
			{
				ProcessingImageSource pmis = source as ProcessingImageSource;
				if (pmis != null && (pmis.Width <= 0 || pmis.Height <= 0))
				{
					return new NullSource(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
				}
				return source;
			}

			public void RefreshImageSource(int i)
			{
				Cell(i).RefreshImage();
			}

			private void OnCellStatusChanged(ImageCheck who, bool status)
			{
				if (onImageStatusChanged != null)
				{
					onImageStatusChanged(who.Index, status);
				}
			}

			private void OnCellClick(object sender, EventArgs e)
			{
				if (onImageSelect != null)
				{
					onImageSelect(sender, e);
				}
			}

			protected override void OnResize(EventArgs e)
			{
				base.OnResize(e);
				LayoutCells();
			}

			private void LayoutCells()
			{
				int columns = Math.Max(1, displayWindowSize.Width), rows = Math.Max(1, displayWindowSize.Height);
				int allRows = (cells.Count + columns - 1) / columns;
				scrollBar.Maximum = Math.Max(0, allRows - 1);
				scrollBar.LargeChange = rows;
				scrollBar.Visible = allRows > rows;
				int first = Math.Min(scrollBar.Value, Math.Max(0, allRows - rows));
				int width = (ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0)) / columns;
				int height = ClientSize.Height / rows;
				for (int i = 0; i < cells.Count; i++)
				{
					int row = i / columns - first;
					Cell(i).Visible = row >= 0 && row < rows;
					Cell(i).Bounds = new Rectangle(i % columns * width, row * height, width, height);
				}
			}
		}
	}
}
