using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using EltaTix;
using scans;

namespace CheckedImage
{
	/// <summary>
	/// One slice: its image scaled into the cell, a check box for its selection and its ruler lines.
	/// </summary>
	public class ImageCheck : UserControl
	{
		private CheckBox check = new CheckBox();
		private ImageSource source;
		private Bitmap image;
		private Rectangle imageRect;
		// image pixels a cell pixel, as LineSegmentControl takes them
		private double xRatio = 1, yRatio = 1;
		private ArrayList lines = new ArrayList();
		internal ToolHandler toolHandler;
		/// <summary>
		/// The slice's index in the grid.
		/// </summary>
		public int Index;

		public event StatusChanged StatusChanged;

		public ImageCheck()
		{
			check.Location = new Point(2, 2);
			check.AutoSize = true;
			check.BackColor = Color.Transparent;
			check.CheckedChanged += new EventHandler(check_CheckedChanged);
			Controls.Add(check);
			AllowDrop = true;
			DragOver += new DragEventHandler(OnLineDragOver);
			DragDrop += new DragEventHandler(OnLineDrop);
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			BorderStyle = BorderStyle.FixedSingle;
		}

		public bool Checked
		{
			get { return check.Checked; }
			set { check.Checked = value; }
		}

		public string Caption
		{
			set { check.Text = value; }
		}

		public ImageSource Source
		{
			get { return source; }
			set
			{
				source = value;
				RefreshImage();
			}
		}

		private void check_CheckedChanged(object sender, EventArgs e)
		{
			if (StatusChanged != null)
			{
				StatusChanged(this, check.Checked);
			}
		}

		/// <summary>
		/// Renders the source again and shows its ruler lines over it.
		/// </summary>
		public void RefreshImage()
		{
			image = source == null ? null : source.RenderImage();
			foreach (Control line in lines)
			{
				Controls.Remove(line);
				line.Dispose();
			}
			lines.Clear();
			if (source != null && source.Controls != null)
			{
				foreach (object control in source.Controls)
				{
					if (control is LineSegment)
					{
						LineSegmentControl line = new LineSegmentControl((LineSegment)control);
						line.AllowDrop = true;
						line.DragOver += new DragEventHandler(OnLineDragOver);
						line.DragDrop += new DragEventHandler(OnLineDrop);
						lines.Add(line);
						Controls.Add(line);
						line.BringToFront();
					}
				}
			}
			Rescale();
		}

		private void Rescale()
		{
			if (image != null && image.Width > 0 && image.Height > 0)
			{
				double ratio = Math.Min((double)ClientSize.Width / image.Width, (double)ClientSize.Height / image.Height);
				int width = (int)(image.Width * ratio), height = (int)(image.Height * ratio);
				imageRect = new Rectangle((ClientSize.Width - width) / 2, (ClientSize.Height - height) / 2, width, height);
				xRatio = yRatio = 1 / ratio;
			}
			foreach (LineSegmentControl line in lines)
			{
				line.OnParentRescale(imageRect, xRatio, yRatio);
			}
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Rescale();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (image != null)
			{
				e.Graphics.DrawImage(image, imageRect);
			}
		}

		/// <summary>
		/// A point of the cell in the image's own pixels.
		/// </summary>
		private Point ToImage(Point p)
		{
			return new Point((int)((p.X - imageRect.Left) * xRatio), (int)((p.Y - imageRect.Top) * yRatio));
		}

		private bool OnImage(Point p)
		{
			return image != null && imageRect.Contains(p);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (toolHandler != null && toolHandler.OnMouseDown != null && OnImage(e.Location))
			{
				Point p = ToImage(e.Location);
				toolHandler.OnMouseDown(Index, p.X, p.Y);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left && toolHandler != null && toolHandler.OnMouseMove != null && OnImage(e.Location))
			{
				Point p = ToImage(e.Location);
				toolHandler.OnMouseMove(Index, p.X, p.Y);
			}
		}

		private void OnLineDragOver(object sender, DragEventArgs e)
		{
			LineSegmentControl line = e.Data.GetData(typeof(LineSegmentControl)) as LineSegmentControl;
			if (line != null)
			{
				e.Effect = DragDropEffects.Move;
				line.OnParentMouseMove(ToImage(PointToClient(new Point(e.X, e.Y))));
			}
		}

		private void OnLineDrop(object sender, DragEventArgs e)
		{
			LineSegmentControl line = e.Data.GetData(typeof(LineSegmentControl)) as LineSegmentControl;
			if (line != null)
			{
				line.OnParentEndDrag();
			}
		}
	}
}
