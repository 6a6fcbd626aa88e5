using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EltaTix;

namespace stdimage
{
	/// <summary>
	/// Gestisce il caricamento di immagini normali.
	/// </summary>
	[Serializable()]
	internal class PictureSource : ProcessingImageSource
	{
		/// <summary>
		/// Permette di leggere una immagine.
		/// </summary>
		/// <param name="fileName">file di immagine o breviario</param>
		public unsafe PictureSource(string fileName)
		{
			byte[]	rawData = getData(fileName);

			Image		img = Image.FromStream(new MemoryStream(rawData));
			Bitmap	copy = new Bitmap(img);

			// Converte nel formato a 24bit
			Bitmap	bmp = new Bitmap(copy);
			copy.Dispose();
			img.Dispose();

			w = bmp.Width;
			h = bmp.Height;

			// Blocca l'immagine e ne ottiene un puntatore di accesso
			BitmapData	bitmapData;
			int		bitmapStride;
			byte*		bitmapPtr;

			bitmapData = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			bitmapStride = bitmapData.Stride;

			data = new int[w, h];
			bitmapPtr = (byte*) bitmapData.Scan0;
			int	scanLineCorr = bitmapStride - w * 3;
			for(int i = 0; i < h; i++)
			{
				for(int j = 0; j < w; j++)
				{
					data[j, i] = (*(bitmapPtr + 2) << 16) + (*(bitmapPtr + 1) << 8) + *bitmapPtr;
					bitmapPtr += 3;
				}

				bitmapPtr += scanLineCorr;
			}

			bmp.UnlockBits(bitmapData);
			bmp.Dispose();
		}

		/// <summary>
		/// Calcola il colore di un valore.
		/// </summary>
		/// <param name="value">valore da convertire in colore</param>
		protected override int getColor(int value)
		{
			int		c = getColor(left, center, right, value, true);

			return c;
		}
	}
}
