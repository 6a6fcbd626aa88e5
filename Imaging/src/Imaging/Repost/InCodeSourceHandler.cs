using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using SharpGL;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using EltaTix;

namespace scans
{
	[Serializable]
	internal class NullSource : ProcessingImageSource
	{
		public NullSource (int width, int height)
		{
			Bitmap bmp = new Bitmap (width, height);
			Graphics grfx = Graphics.FromImage (bmp);
			grfx.FillRectangle (Brushes.White, 0, 0, width, height);

			Font f = new Font ("Arial", 10);
			string msg = "The image is not available";
			SizeF size = grfx.MeasureString (msg, f, new SizeF ((float)(width / 2), (float)(height / 2)));
			grfx.DrawString (msg, f, Brushes.Black, new RectangleF ((float)(width - size.Width) / 2, (float)(height - size.Height) / 2, (float)(width / 2), (float)(height / 2)));
			f.Dispose ();
			grfx.Dispose ();


			this.w = bmp.Width;
			this.h = bmp.Height;

			data = new int[bmp.Width, bmp.Height];
			for (int x = 0; x < bmp.Width; x ++)
			{
				for (int y = 0; y < bmp.Height; y ++)
				{
					data [x, y] = bmp.GetPixel (x, y).ToArgb ();
				}
			}
			bmp.Dispose ();
		}

		protected override int getColor (int value)
		{
			int color = getColor (left, center, right, value, true);
			return color;
		}
	}
}
