// Stand-in for the SharpGL renderer (not SharpGL's code): SharpGL makes its OpenGL context through
// Windows calls, which this machine has not. OpenGLCtrl raises OpenGLDraw when it paints; OpenGL takes
// the calls ShowModel makes and draws nothing, but hands out display list numbers.
using System.Windows.Forms;

namespace SharpGL
{
	public class OpenGL
	{
		public const uint GL_COLOR_BUFFER_BIT = 0x4000;
		public const uint GL_DEPTH_BUFFER_BIT = 0x0100;
		public const uint GL_LINES = 0x0001;
		public const uint GL_TRIANGLES = 0x0004;
		public const uint GL_POLYGON = 0x0009;
		public const uint GL_LEQUAL = 0x0203;
		public const uint GL_FRONT = 0x0404;
		public const uint GL_LIGHTING = 0x0B50;
		public const uint GL_COLOR_MATERIAL = 0x0B57;
		public const uint GL_DEPTH_TEST = 0x0B71;
		public const uint GL_NORMALIZE = 0x0BA1;
		public const uint GL_AUTO_NORMAL = 0x0D80;
		public const uint GL_AMBIENT = 0x1200;
		public const uint GL_DIFFUSE = 0x1201;
		public const uint GL_SPECULAR = 0x1202;
		public const uint GL_POSITION = 0x1203;
		public const uint GL_COMPILE = 0x1300;
		public const uint GL_SHININESS = 0x1601;
		public const uint GL_MODELVIEW = 0x1700;
		public const uint GL_PROJECTION = 0x1701;
		public const uint GL_LIGHT0 = 0x4000;

		private uint nextList = 1;

		public uint GenLists(int range)
		{
			uint first = nextList;
			nextList += (uint)range;
			return first;
		}

		public void NewList(uint list, uint mode) { }
		public void EndList() { }
		public void DeleteLists(uint list, int range) { }
		public void CallList(uint list) { }
		public void Material(uint face, uint pname, float[] parameters) { }
		public void Light(uint light, uint pname, float[] parameters) { }
		public void Enable(uint cap) { }
		public void Disable(uint cap) { }
		public void DepthFunc(uint func) { }
		public void ClearColor(float red, float green, float blue, float alpha) { }
		public void Clear(uint mask) { }
		public void Begin(uint mode) { }
		public void End() { }
		public void Color(float red, float green, float blue) { }
		public void Vertex(float x, float y, float z) { }
		public void Normal(float[] normal) { }
		public void PushMatrix() { }
		public void PopMatrix() { }
		public void Translate(float x, float y, float z) { }
		public void Rotate(float angle, float x, float y, float z) { }
		public void Scale(float x, float y, float z) { }
		public void Viewport(int x, int y, int width, int height) { }
		public void MatrixMode(uint mode) { }
		public void LoadIdentity() { }
		public void Frustum(double left, double right, double bottom, double top, double zNear, double zFar) { }
	}

	public class OpenGLCtrl : UserControl
	{
		private readonly OpenGL gl = new OpenGL();

		public event PaintEventHandler OpenGLDraw;

		public float FrameRate { get; set; }
		public bool DrawRenderTime { get; set; }
		public bool GDIEnabled { get; set; }

		public OpenGL OpenGL
		{
			get { return gl; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (OpenGLDraw != null)
			{
				OpenGLDraw(this, e);
			}
		}
	}
}
