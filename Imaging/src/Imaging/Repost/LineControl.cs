using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using EltaTix;

namespace scans
{
	[Serializable]
	class LineSegment
	{
		internal Point start;
		internal Point end;

		public LineSegment (int x1, int y1, int x2, int y2)
		{
			start = new Point (x1, y1);
			end = new Point (x2, y2);
		}
	}

	class LineSegmentControl : Control
	{
		private const int WS_EX_TRANSPARENT = 0x20;

		static Color normalStateColor = Color.Blue;
		static Color selectedStateColor = Color.Cyan;
		static Pen pen1 = new Pen(normalStateColor);
		static Pen pen2 = new Pen(selectedStateColor);
		static Brush normalBrush = new SolidBrush (normalStateColor);
		static Brush activeBrush = new SolidBrush (selectedStateColor);

		Rectangle rect = new  Rectangle (0, 0, 0, 0);
		double xRatio = 1.0f, yRatio = 1.0f;

		int active = 3;

		const int radius = 3;
	
		const int diameter = radius * 2;

		LineSegment line;
		ToolTip tt = new ToolTip ();

		void refreshBounds ()
		{
			Point p1 = ParentPoint1;
			Point p2 = ParentPoint2;

			int y1 = Math.Min (p1.Y, p2.Y) - radius - 1;
			int x1 = Math.Min (p1.X, p2.X) - radius - 1;
			int y2 = Math.Max (p1.Y, p2.Y) + radius + 1;
			int x2 = Math.Max (p1.X, p2.X) + radius + 1;

			int width = x2 - x1;
			int height = y2 - y1;

			this.Bounds = new Rectangle (x1, y1, width, height);

			setHint ();
		}

		double calculateDistance ()
		{
			double dx = (line.start.X - line.end.X) * VolumeSettings.PixelWidth;
			double dy = (line.start.Y - line.end.Y) * VolumeSettings.PixelHeight;
			return Math.Sqrt (dx * dx + dy * dy);
		}

		void setHint ()
		{
			string s = calculateDistance ().ToString ();
			tt.SetToolTip (this, s);
		}

		void updateLine (int x1, int y1, int x2, int y2)
		{
			line.start = new  Point (x1, y1);
			line.end = new  Point (x2, y2);

			refreshBounds ();
		}

		void updateLine (Point p1, Point p2)
		{
			updateLine (p1.X, p1.Y, p2.X, p2.Y);
		}

		public LineSegmentControl (LineSegment line)
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.Opaque, true);

			this.BackColor = Color.Transparent;

			this.line = line;

			updateLine (line.start.X, line.start.Y, line.end.X, line.end.Y);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				tt.Dispose ();
			}
			base.Dispose (disposing);
		}

		protected override CreateParams CreateParams		
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TRANSPARENT;
				return cp;
			}
		}

	
		protected override void OnPaint(PaintEventArgs pe)
		{
			Brush brushp1 = (active == 0)? activeBrush: normalBrush;
			Brush brushp2 = (active == 1)? activeBrush: normalBrush;
			Pen pencl = (active == 2)? pen2: pen1;

			Point p1 = Point1;
			Point p2 = Point2;


			//연결선 브러시는 펜으로 그리고
			pe.Graphics.DrawLine (pencl, p1, p2);

			//꼭지점은 사각형으로 그린다
			pe.Graphics.FillRectangle (brushp1, p1.X - radius, p1.Y - radius, diameter, diameter);
			pe.Graphics.FillRectangle (brushp2, p2.X - radius, p2.Y - radius, diameter, diameter);
		}

		//Zoom이 반영되어있는 컨트롤 내부좌표 -> 스크롤바를 고려한 보정값 + Zoom Ratio 역산한 실제 bitmap의 좌표
		Point pointToParent (Point p)
		{
			return new Point ((int) (p.X / xRatio + rect.Left), (int) (p.Y / yRatio + rect.Top));
		}

		//컨트롤 외부 좌표 -> 컨트롤 내부좌표
		Point pointToClient (Point p)
		{
			return new Point (p.X - Bounds.Left, p.Y - Bounds.Top);
		}

		 Point ParentPoint1
		{
			get
			{
				return pointToParent (line.start);
			}
		}

		Point ParentPoint2
		{
			get
			{
				return pointToParent (line.end);
			}
		}

		Point Point1
		{
			get
			{
				return pointToClient (ParentPoint1);
			}
		}

		Point Point2
		{
			get
			{
				return pointToClient (ParentPoint2);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			int oldState = active;

			Point p1 = Point1;
			Point p2 = Point2;

			Rectangle rectp1 = new Rectangle (p1.X - radius, p1.Y - radius, diameter, diameter);
			Rectangle rectp2 = new Rectangle (p2.X - radius, p2.Y - radius, diameter, diameter);

			if (rectp1.Contains (e.Location))
			{
				active = 0;
			}
			else if (rectp2.Contains (e.Location))
			{
				active = 1;
			}
			else
			{
				active = 2;
			}

			if (oldState != active)
			{
				//다시 그림
				this.Refresh ();

				//드래그 시작, 여기선 this가 인수.
				this.DoDragDrop (this, DragDropEffects.All);
			}
		}

		public void OnParentEndDrag ()
		{
			int oldState = active;
			active = 3;
			if (oldState != active)
			{
				this.Refresh ();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			setHint ();
		}

		public void OnParentMouseMove (Point p)
		{
			switch (active)
			{
				case 0:
					updateLine (p, line.end);
					break;

				case 1:
					updateLine (line.start, p);
					break;

				case 2:
					int cx = line.start.X - line.end.X;
					int cy = line.start.Y - line.end.Y;
					Point p0_ = new Point (p.X - cx / 2, p.Y - cy / 2);
					updateLine (p0_, new Point (p0_.X + cx, p0_.Y + cy));

					Parent.Refresh ();
					break;
			}
		}

		public void OnParentRescale (Rectangle rect, double xRatio, double yRatio)
		{
			this.rect = rect;
			this.xRatio = xRatio;
			this.yRatio = yRatio;

			refreshBounds ();
		}
	}
}
