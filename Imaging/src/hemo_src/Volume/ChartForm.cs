using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace scans
{
	/// <summary>
	/// Chart of values over the slice number: a line a series, with their names in a legend.
	/// </summary>
	public class ChartForm : DockDotNET.DockWindow
	{
		private static readonly Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.Orange };
		private ArrayList series = new ArrayList();
		private ArrayList names = new ArrayList();

		public ChartForm()
		{
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(500, 300);
			this.DockType = DockDotNET.DockContainerType.Document;
			this.Name = "ChartForm";
			this.Text = "Chart";
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public void addSeries(ArrayList values, string name)
		{
			series.Add(values);
			names.Add(name);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle plot = new Rectangle(50, 10, Math.Max(1, ClientSize.Width - 60), Math.Max(1, ClientSize.Height - 40 - 16 * names.Count));
			double max = 0;
			int count = 0;
			foreach (ArrayList values in series)
			{
				count = Math.Max(count, values.Count);
				foreach (object v in values)
				{
					max = Math.Max(max, Convert.ToDouble(v));
				}
			}
			g.DrawRectangle(Pens.Black, plot);
			g.DrawString(max.ToString("0.##"), Font, Brushes.Black, 2, plot.Top);
			g.DrawString("0", Font, Brushes.Black, 2, plot.Bottom - 12);
			g.DrawString("slice", Font, Brushes.Black, plot.Right - 30, plot.Bottom + 2);
			for (int s = 0; s < series.Count; s++)
			{
				ArrayList values = (ArrayList)series[s];
				Pen pen = new Pen(colors[s % colors.Length], 2);
				PointF[] points = new PointF[values.Count];
				for (int i = 0; i < values.Count; i++)
				{
					float x = plot.Left + (count > 1 ? (float)i * plot.Width / (count - 1) : plot.Width / 2f);
					float y = plot.Bottom - (max > 0 ? (float)(Convert.ToDouble(values[i]) / max * plot.Height) : 0);
					points[i] = new PointF(x, y);
				}
				if (points.Length > 1)
				{
					g.DrawLines(pen, points);
				}
				else if (points.Length == 1)
				{
					using (Brush brush = pen.Brush)
					{
						g.FillEllipse(brush, points[0].X - 2, points[0].Y - 2, 4, 4);
					}
				}
				int legendY = plot.Bottom + 18 + 16 * s;
				g.DrawLine(pen, plot.Left, legendY + 7, plot.Left + 20, legendY + 7);
				g.DrawString((string)names[s], Font, Brushes.Black, plot.Left + 25, legendY);
				pen.Dispose();
			}
		}
	}
}
