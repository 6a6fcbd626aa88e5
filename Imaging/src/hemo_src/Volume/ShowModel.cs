/*
 * Renders a closed 3D surface, built from stacked rings of points, in an OpenGL control docked as
 * a document window, and lets the keyboard rotate, move and scale it. The constructor takes the
 * ring array, or builds a sphere when none is given, binds GL to the control and compiles two
 * display lists: colored axes, and the triangulated surface with its end rings filled as caps.
 * Each draw applies the translation and rotation held in fields, calls the axes list, scales, then
 * calls the surface list. RefreshPoints swaps in new rings and recompiles the lists. The static
 * helpers compare or average rings without touching GL.
 */
using System;
using SharpGL;
using System.Collections;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace scans
{
	/// <summary>
	/// A point of a ring; the constructor sets color to zero and nothing in this class reads it.
	/// </summary>
	public struct P3
	{
			public float x;
			public float y;
			public float z;
			public byte color;

			public P3(float xx, float yy, float zz)
			{
				x = xx;
				y = yy;
				z = zz;
				color = 0;
			}
	}	

	public class ShowModel : DockDotNET.DockWindow
	{
		/// <summary>
		/// Uniform scale for the surface only; Q and W change it by 0.1, so enough W presses reach
		/// zero or a negative scale.
		/// </summary>
		float scaleValue = 1.0f;
		const float HEIGHT_RATIO = 1.0f;
		OpenGL GL;
		bool isInitialized = false;
		private System.ComponentModel.IContainer components;

		private int xAngle=45;
		private int yAngle=-45;
		private int zAngle=0;

		/// <summary>
		/// Integer view offsets that glDraw divides by 400 (XX, YY) and 2000 (ZZ): the starting ZZ
		/// of -20000 places the model at z = -10, between the frustum's near 4 and far 15.
		/// </summary>
		private int XX = 0;
		private int YY = 0;
		private int ZZ = -20000;

		/// <summary>
		/// Display-list names set by InitGLContext: center holds the axes and shape holds the
		/// surface.
		/// </summary>
		uint center;
		uint shape;
		/// <summary>
		/// One ArrayList of P3 per ring, in order along the model; each ring needs at least as many
		/// points as the ring before it, because InitGLContext indexes the next ring with the
		/// earlier ring's count.
		/// </summary>
		ArrayList[] points;

		private SharpGL.OpenGLCtrl openGLControl1;

		public bool closed = false;

		public ShowModel(ArrayList[] p, ArrayList[] p2, ArrayList[] p3)
		{
			if (p != null)
			{
				points = p;
			}
			else
			{
				// Default sphere of radius 0.5: 30 rings at heights from -0.5 to 0.5 in steps of
				// 1/29, each with 360/12 = 30 points on a circle of radius sqrt(0.25 - h*h); the
				// end rings have radius 0, so their points coincide.
				double sphereRadius = 0.5;

				points = new ArrayList[30];
				for (int i = 0;i < points.Length;i++) 
				{
					points[i] = new ArrayList();

					float h = (float)(i * sphereRadius * 2 / (points.Length - 1)) - (float)sphereRadius;
					
					int da = 12;
					for (int a = 0; a < 360; a+=da)
					{
						double R = Math.Sqrt(sphereRadius * sphereRadius - h*h);

						float x = (float)(R * Math.Sin(a / 360.0d * Math.PI * 2));
						float z = (float)(R * Math.Cos(a / 360.0d * Math.PI * 2));

						points[i].Add(new P3(x, h, z));
					}
				}
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// GL must be set before InitGLContext, which issues every call through it.
			GL = openGLControl1.OpenGL;

			InitGLContext();

			// Replaces the FrameRate of 29.41 that InitializeComponent set.
			openGLControl1.FrameRate = 0.1f;
		}

		/// <summary>
		/// Cross product of (v1 - v2) and (v2 - v3), divided by its length; a degenerate triangle,
		/// such as one touching a zero-radius end ring, has length 0, which is replaced by 1 so a
		/// zero vector comes back instead of NaNs.
		/// </summary>
		private P3 getNormal(P3 v1, P3 v2, P3 v3)
		{
			P3 tmp = new P3(), tmp2 = new P3(), normal = new P3();
			tmp.x = v1.x - v2.x;
			tmp.y = v1.y - v2.y;
			tmp.z = v1.z - v2.z;
			
			tmp2.x = v2.x - v3.x;
			tmp2.y = v2.y - v3.y;
			tmp2.z = v2.z - v3.z;

			normal.x = tmp.y * tmp2.z - tmp.z * tmp2.y;
			normal.y = tmp.z * tmp2.x - tmp.x * tmp2.z;
			normal.z = tmp.x * tmp2.y - tmp.y * tmp2.x;

			float len = (float)Math.Sqrt(normal.x * normal.x + normal.y * normal.y + normal.z * normal.z);
			if (len == 0.0f) len = 1.0f;
			normal.x /= len;
			normal.y /= len;
			normal.z /= len;
			
			return normal;
		}

		/// <summary>
		/// Only emits a normal and vertices, so it must run between GL.Begin(GL_TRIANGLES) and
		/// GL.End.
		/// </summary>
		private void glTriangle(P3 v1, P3 v2, P3 v3)
		{
			P3 ddd = getNormal(v1, v2, v3);

			float[] normal = new float[]{ddd.x, ddd.y, ddd.z};

			GL.Normal(normal);
			
			GL.Vertex(v1.x, v1.y, v1.z);
			GL.Vertex(v2.x, v2.y, v2.z);
			GL.Vertex(v3.x, v3.y, v3.z);
		}

		/// <summary>
		/// The old display lists hold the previous geometry, so both are deleted and compiled again
		/// from the new rings.
		/// </summary>
		public void RefreshPoints(ArrayList[] p)
		{
			points = p;

			DisposeContext();
			InitGLContext();
		}

		/// <summary>
		/// Length of (a - c1) - (b - c2), the gap between a and b once each is measured from its
		/// own center; a = (2,0,0), c1 = (1,0,0), b = (5,0,0), c2 = (3,0,0) gives |1 - 2| = 1.
		/// </summary>
		private static float distance(P3 a, P3 b, P3 c1, P3 c2)
		{
			double d1 = a.x - c1.x - (b.x - c2.x);
			double d2 = a.y - c1.y - (b.y - c2.y);
			double d3 = a.z - c1.z - (b.z - c2.z);

			return (float)Math.Sqrt(d1 * d1 + d2 * d2 + d3 * d3);
		}
		
		/// <summary>
		/// Sums over every tenth point of p, paired with the point of pp shifted by offset and
		/// wrapped by p.Count: 25 points with offset 3 sum the pairs (0,3), (10,13) and (20,23). An
		/// empty p returns 0, and pp needs at least p.Count points.
		/// </summary>
		public static float integralDistance(ArrayList p, ArrayList pp, P3 center1, P3 center2, int offset)
		{
			float summ = 0;

			int n = p.Count;
			for (int i = 0;i < p.Count;i+=10)
			{
				summ += distance((P3)p[i % n], (P3)pp[(offset + i) % n], center1, center2);
			}

			return summ;
		}

		/// <summary>
		/// Mean of the ring's points; an empty list divides 0 by 0 and gives NaN coordinates.
		/// </summary>
		public static P3 getCenter(ArrayList p)
		{
			P3 center = new P3(0, 0, 0);

			for (int i = 0;i < p.Count;i++)
			{
				P3 pnt = (P3)p[i];

				center.x += pnt.x;
				center.y += pnt.y;
				center.z += pnt.z;
			}

			center.x /= p.Count;
			center.y /= p.Count;
			center.z /= p.Count;

			return center;
		}

		/// <summary>
		/// Reads points, so they must be assigned first; it sets material, light and depth state,
		/// compiles both lists, then sets the projection.
		/// </summary>
		protected void InitGLContext()
		{
			float[] mat_specular = { 1.0f, 1.0f, 1.0f, 1.0f };
			float[] mat_shininess = { 100.0f };

			GL.Material(OpenGL.GL_FRONT, OpenGL.GL_SPECULAR, mat_specular);
			GL.Material(OpenGL.GL_FRONT, OpenGL.GL_SHININESS, mat_shininess);

			GL.Enable(OpenGL.GL_LIGHTING);
			GL.Enable(OpenGL.GL_LIGHT0);
			
			GL.DepthFunc(OpenGL.GL_LEQUAL);
			GL.Enable(OpenGL.GL_DEPTH_TEST);

			GL.Enable(OpenGL.GL_AUTO_NORMAL);
			GL.Enable(OpenGL.GL_NORMALIZE);
			// Color material lets the GL.Color calls below set the lit surface color.
			GL.Enable(OpenGL.GL_COLOR_MATERIAL);

			float gray = 0.5f;
			GL.ClearColor(gray, gray, gray * 1.5f, 1.0f);

			float[] LightAmbient = {0.2f, 0.2f, 0.2f, 1f};
			float[] LightDiffuse = {0.5f, 0.5f, 0.5f, 1f};
			float[] LightPosition = {1f, 1f, 1f, 0.15f};

			GL.Light(OpenGL.GL_LIGHT0, OpenGL.GL_AMBIENT, LightAmbient);
			GL.Light(OpenGL.GL_LIGHT0, OpenGL.GL_DIFFUSE, LightDiffuse);
			GL.Light(OpenGL.GL_LIGHT0, OpenGL.GL_POSITION, LightPosition);

			// Axes list: unit lines from the origin, blue along z, green along y and red along x.
			center = GL.GenLists(1);
			GL.NewList(center, OpenGL.GL_COMPILE);
			
			GL.Begin(OpenGL.GL_LINES);

			GL.Color(0.0f, 0.0f, 1.0f);

			GL.Vertex(0.0f,0.0f,0.0f);
			GL.Vertex(0.0f,0.0f,1.0f);

			GL.Color(0.0f, 1.0f, 0.0f);
			
			GL.Vertex(0.0f,0.0f,0.0f);
			GL.Vertex(0.0f,1.0f,0.0f);

			GL.Color(1.0f, 0.0f, 0.0f);

			GL.Vertex(0.0f,0.0f,0.0f);
			GL.Vertex(1.0f,0.0f,0.0f);

			GL.End();
			
			GL.EndList();
			
			shape = GL.GenLists(1);
			
			GL.NewList(shape, OpenGL.GL_COMPILE);
			
			
			// Counts the strips drawn; after the loop it is the index of the last ring used, and
			// the second cap draws that ring.
			int normalDirection = 0;

			GL.Begin(OpenGL.GL_TRIANGLES);
						
			GL.Color(239.0f / 255.0f, 228.0f / 255.0f, 176.0f / 255.0f);

			for (int i = 0;i < (points.Length - 1);i++)
			{
				int next = i + 1;
				
				// A null ring ends the surface, so trailing array slots may be left empty.
				if (points[next] == null) break;
				
				normalDirection++;
				
				int n = points[i].Count;
				int k;

				// k advances with j, so each pass joins points j and j+1 of ring i to the same two
				// points of the next ring with two triangles, and the modulo joins the last point
				// back to point 0.
				k = 0;

				for (int j = 0;j < n;j++) 
				{
					int nextP = (j + 1) % n;
					int nextK = (k + 1) % n;

					this.glTriangle((P3)points[i][j], (P3)points[next][nextK], (P3)points[next][k]);
					this.glTriangle((P3)points[i][nextP], (P3)points[next][nextK], (P3)points[i][j]);

					k = nextK;
				}
			}
			
			GL.End();

			// Caps: ring 0 and the last drawn ring are filled as polygons with fixed normals along
			// -x and +x.
			if (normalDirection != -1)
			{				
				GL.Begin(OpenGL.GL_POLYGON);
				
				float[] n1 = new float[]{-1.0f, 0, 0};

				GL.Normal(n1);
				GL.Color(239.0f / 255.0f, 228.0f / 255.0f, 176.0f / 255.0f);

				int npc = ((ArrayList)points[0]).Count;
				for (int i = 0;i < npc;i++)
				{
					P3 p = (P3)points[0][i];
					GL.Vertex(p.x, p.y, p.z);
				}

				GL.End();

				GL.Begin(OpenGL.GL_POLYGON);

				float[] n2 = new float[]{1.0f, 0, 0};

				GL.Normal(n2);
				GL.Color(239.0f / 255.0f, 228.0f / 255.0f, 176.0f / 255.0f);
				
				npc = ((ArrayList)points[normalDirection]).Count;
				for (int i = 0;i < npc;i++)
				{
					P3 p = (P3)points[normalDirection][i];
					GL.Vertex(p.x, p.y, p.z);
				}

				GL.End();
			}

			GL.EndList();

			// Set before glResize, which does nothing until this is true.
			isInitialized = true;
			
			glResize();
		}

		/// <summary>
		/// Deletes two lists starting at center and turns off lighting and depth testing, which
		/// InitGLContext turns on again.
		/// </summary>
		protected void DisposeContext()
		{
			GL.DeleteLists(center, 2);

			GL.Disable(OpenGL.GL_LIGHTING);
			GL.Disable(OpenGL.GL_LIGHT0);
			GL.Disable(OpenGL.GL_DEPTH_TEST);
		}


		/// <summary>
		/// Axes are drawn before GL.Scale, so they keep unit length while only the surface scales;
		/// the push and pop stop transforms from piling up between frames.
		/// </summary>
		public void glDraw()
		{
			GL.Clear(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
			GL.PushMatrix();

			GL.Translate((float)(XX/400.0d), (float)(YY/400.0d), (float)(ZZ/2000.0d));

			GL.Rotate(xAngle, 1.0f, 0.0f, 0.0f);
		    GL.Rotate(yAngle, 0.0f, 1.0f, 0.0f);
			GL.Rotate(zAngle, 0.0f, 0.0f, 1.0f);

			GL.CallList(center);

			GL.Scale(scaleValue, (float)scaleValue * HEIGHT_RATIO, scaleValue);
			
			GL.CallList(shape);

			GL.PopMatrix();
			
			GC.Collect();
		}

		/// <summary>
		/// The viewport follows the control size, while the frustum stays fixed at ±0.5 with near 4
		/// and far 15.
		/// </summary>
		protected void glResize()
		{
			if (isInitialized)
			{
				GL.Viewport(0, 0, openGLControl1.Width, openGLControl1.Height);
				GL.MatrixMode(OpenGL.GL_PROJECTION);
				GL.LoadIdentity();
				GL.Frustum(-0.5, 0.5, -0.5, 0.5, 4, 15);
				GL.MatrixMode(OpenGL.GL_MODELVIEW);
				GL.LoadIdentity();
			}
		}

		private void openGLControl1_OpenGLDraw(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			glDraw();
		}

		/// <summary>
		/// Shift+X/Y/Z rotates +5 degrees about that axis and the plain key -5; Q/W scale; D/C, F/S
		/// and G/V move along y, x and z, where 10 in XX or YY is 0.025 units and 1000 in ZZ is 0.5
		/// units.
		/// </summary>
		private void FormExample1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case (int)System.Windows.Forms.Keys.X:
				case (int)'x':
					if (e.Shift)
					{
						xAngle += 5;
					}
					else
					{
						xAngle -= 5;
					}

					break;

				case (int)(System.Windows.Forms.Keys.Y):
				case (int)'y':
					if (e.Shift)
					{
						yAngle += 5;
					}
					else
					{
						yAngle -= 5;
					}

					break;

				case (int)(System.Windows.Forms.Keys.Z):
				case (int)'z':
					if (e.Shift)
					{
						zAngle += 5;
					}
					else
					{
						zAngle -= 5;
					}

					break;

				case (int)Keys.Q:
				case (int)'q':
				{
					scaleValue += 0.1f;
					break;
				}

				case (int)Keys.W:
				case (int)'w':
				{
					scaleValue -= 0.1f;
					break;
				}
				case (int)Keys.D:
				case (int)'d':
				{
					YY += 10;
					break;
				}

				case (int)Keys.C:
				case (int)'c':
				{
					YY -= 10;
					break;
				}

				case (int)Keys.S:
				case (int)'s':
				{
					XX -= 10;
					break;
				}

				case (int)Keys.F:
				case (int)'f':
				{
					XX += 10;
					break;
				}

				case (int)Keys.V:
				case (int)'v':
				{
					ZZ -= 1000;
					break;
				}

				case (int)Keys.G:
				case (int)'g':
				{
					ZZ += 1000;
					break;
				}
			}
			
			openGLControl1.Invalidate();
		}

		private void openGLControl1_SizeChanged(object sender, System.EventArgs e)
		{
			glResize();
		}

		private void ShowModel_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		private void ShowModel_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Public flag so holders of this window can tell it has closed.
			closed = true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Runs before base.Dispose, which disposes the child controls, openGLControl1
				// among them.
				DisposeContext();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.openGLControl1 = new SharpGL.OpenGLCtrl();
			this.SuspendLayout();
			// 
			// openGLControl1
			// 
			this.openGLControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.openGLControl1.DrawRenderTime = false;
			this.openGLControl1.FrameRate = 29.41176F;
			this.openGLControl1.GDIEnabled = false;
			this.openGLControl1.Location = new System.Drawing.Point(0, 0);
			this.openGLControl1.Name = "openGLControl1";
			this.openGLControl1.Size = new System.Drawing.Size(400, 400);
			this.openGLControl1.TabIndex = 0;
			this.openGLControl1.OpenGLDraw += new System.Windows.Forms.PaintEventHandler(this.openGLControl1_OpenGLDraw);
			this.openGLControl1.SizeChanged += new System.EventHandler(this.openGLControl1_SizeChanged);
			this.openGLControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormExample1_KeyDown);
			// 
			// ShowModel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(384, 364);
			this.Controls.Add(this.openGLControl1);
			this.DockType = DockDotNET.DockContainerType.Document;
			this.IsVisible = true;
			this.Name = "ShowModel";
			this.Text = "3D-model";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ShowModel_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShowModel_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormExample1_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
