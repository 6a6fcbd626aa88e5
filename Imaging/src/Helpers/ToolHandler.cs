using System.Windows.Forms;
using EltaTix;

namespace scans
{
	public class ToolHandler
	{
		public MousePosition OnMouseDown = null;

		public MousePosition OnMouseMove = null;

		public ToolHandler ()
		{

		}
	}
}
