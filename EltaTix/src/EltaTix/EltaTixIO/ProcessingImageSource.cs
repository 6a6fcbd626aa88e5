/*
 * Keeps an image as a grid of packed 24-bit colour ints, loaded from a picture file or a binary
 * stream, and renders it through the left/center/right window in getColor, with a border polyline
 * and a points polygon drawn on top. LoadImage or LoadFromFile must run first to set w, h and
 * data.
 */
using System;
using System.Collections;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EltaTix
{
	[Serializable]
	public class ProcessingImageSource : ImageSource
	{
		public static int mode;
		public int funcId, left_reserve, up, down;
		public ArrayList closeCollection=null;
		public ArrayList points=null;
		public ArrayList border=null;
		/// <summary>
		/// Various controls for preview dialog
		/// </summary>
		public ArrayList controls=null;
		public int left=0,center=128,right=255;
		#region properties
		public ArrayList getPointsColors()
		{
			ArrayList res=new ArrayList();
			// Points index data as [X,Y] and must lie inside the image; the mask keeps the
			// rendered colour's lowest byte.
			foreach(Point p in points)
			{
				res.Add(getColor(data[p.X,p.Y])&0xFF);
			}
			return res;
		}
		/// <summary>
		/// Indexed [x,y]; each int holds red in bits 16-23, green in 8-15 and blue in 0-7.
		/// </summary>
		protected int[,] data;
		protected int w,h;
		public int Height{get{return h;}}
		public int Width{get{return w;}}

		public ProcessingImageSource()
		{
		}

		public ProcessingImageSource(int funcId, int left_reserve, int center, int right, int up, int down)
		{
			this.funcId=funcId;
			this.left_reserve=left_reserve;
			this.up=up;
			this.down=down;
		}

		/// <summary>
		/// specifies alghorithm to compute result image color. Derived classes may define algorithm 
		/// to compute resultant color form a single point of the image; by default an RGB value through the window
		/// </summary>
		protected virtual int getColor(int value)
		{
			return getColor(left, center, right, value, true);
		}

		static private byte getColor(int left, int center, int right, int v)
		{
			byte res;
			// Clamps v into [left,right], then maps left..center linearly onto 0..128 and
			// center..right onto 128..255.
			if(left>v)v=left;
			if(right<v)v=right;
			if(v<=center)
			{
				res=(byte)((double)(v-left)/(center-left)*128.0);
			}else
			{
				 res=(byte)(128.0+((double)v-center)/(right-center)*127.0);
			}
			return res;
		}

		/// <summary>
		/// RGB mode remaps the three low bytes of v one by one and sets the top byte to 255;
		/// otherwise clamped v becomes a grey with top byte 0.
		/// </summary>
		unsafe static public int getColor(int left, int center, int right, int v, bool RGB)
		{
			int res;
			byte *arr=(byte*) &v;
			if(RGB)
			{
				*arr=getColor(left,center,right,(int) *arr);
				arr[1]=getColor(left,center,right,(int) arr[1]);
				arr[2]=getColor(left,center,right,(int) arr[2]);
				arr[3]=255;
				res=*((int*)arr);
			}else
			{
				arr[0]=arr[1]=arr[2]=getColor( left,center,right,v);
				arr[3]=0;
				res=*((int*)arr);;
			}
			return res;
		}

		public ArrayList Controls
		{
			get
			{
				return controls;
			}
		}

		#endregion
		private void drawPoints(Bitmap bmp)
		{
			// A polygon needs three vertices; alpha 128 leaves the image visible under the fill.
			if(!(points!=null && points.Count>=3))
			{
				return;
			}
			Graphics g=Graphics.FromImage(bmp);
			Point[] pts=new Point[points.Count];
			points.CopyTo(0,pts,0,points.Count);
			Color colB=Color.Red,colF=Color.FromArgb(128, colB);
			Pen sp=new Pen(colB,1);
			Brush fill=new SolidBrush(colF);
			g.DrawPolygon(sp, pts);
			g.FillPolygon(fill,pts);
			fill.Dispose();
			sp.Dispose();
			g.Dispose();

		}
		private void drawBorder(Bitmap bmp)
		{
			// Draws an open polyline through consecutive points, so at least two are needed.
			if(!(border!=null && border.Count>=2))
			{
				return;
			}
			Graphics g=Graphics.FromImage(bmp);
			Pen p=new Pen(Color.Blue,2);
			for(int i=0;i<border.Count-1;i++)
			{
				g.DrawLine(p,(Point)border[i],(Point)border[i+1]);
			}
			p.Dispose();
			g.Dispose();
		}

		public unsafe Bitmap RenderImage()
		{
			Bitmap bmp=new Bitmap(w,h);
			BitmapData bd= bmp.LockBits(new Rectangle(0,0,w,h),System.Drawing.Imaging.ImageLockMode.ReadWrite,PixelFormat.Format24bppRgb);
			int stride=bd.Stride;
			byte* res=(byte*) (void *) bd.Scan0;
			// Padding bytes at the end of each locked row; for w=5, 15 bytes of pixels in a
			// 16-byte stride leave 1.
			int offset=stride-(w)*3;
			int col;
			for(int i=0;i<h;i++)
			{
				for(int j=0;j<w;j++)
				{
					// Low bytes of col go out first, matching 24bpp's blue, green, red memory
					// order.
					col=getColor(data[j,i]);
					byte* color=(byte *)&col;
					*((byte *)res++)=*(color);
					*((byte *)res++)=*(color+1);
					*((byte *)res++)=*(color+2);
				}
				res+=offset;
			}
			bmp.UnlockBits(bd);
			// Border is drawn before the points, so the translucent polygon lies over it.
			drawBorder(bmp);
			drawPoints(bmp);
			return bmp;
		}


		/// <summary>
		/// the picture at path becomes the source's pixels; a path that holds no picture leaves them
		/// </summary>
		public unsafe void LoadImage(string path)
		{
			Bitmap bmp;
			try
			{
				// Copying into a new Bitmap lets the decoded image be disposed; on any failure w,
				// h and data stay as they were.
				using(Image image=Image.FromStream(new MemoryStream(getData(path))))bmp=new Bitmap(image);
			}
			catch
			{
				return;
			}
			w=bmp.Width;
			h=bmp.Height;
			data=new int[w,h];
			BitmapData bd=bmp.LockBits(new Rectangle(0,0,w,h),ImageLockMode.ReadOnly,PixelFormat.Format24bppRgb);
			for(int i=0;i<h;i++)
			{
				byte* p=(byte*)bd.Scan0+i*bd.Stride;
				for(int j=0;j<w;j++,p+=3)
				{
					// Memory order in 24bpp is blue, green, red, so p[2] is red.
					data[j,i]=(p[2]<<16)+(p[1]<<8)+p[0];
				}
			}
			bmp.UnlockBits(bd);
			bmp.Dispose();
		}

		/// <summary>
		/// reads the slice's pixels as a model file keeps them: width, height, then each pixel row by row
		/// </summary>
		public void LoadFromFile(BinaryReader reader)
		{
			w=reader.ReadInt32();
			h=reader.ReadInt32();
			data=new int[w,h];
			for(int i=0;i<h;i++)
			{
				for(int j=0;j<w;j++)
				{
					data[j,i]=reader.ReadInt32();
				}
			}
		}

		#region helpers
		protected byte[] getData(string filePath)
		{
			FileStream fs=new FileStream(filePath, FileMode.Open, FileAccess.Read);
			BinaryReader br=new	BinaryReader(fs);
			byte[] data=br.ReadBytes((int) fs.Length);
			br.Close();
			fs.Close();
			return data;
		}
		#endregion
	}
}
