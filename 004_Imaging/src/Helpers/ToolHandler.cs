using System.Windows.Forms;
using Helpers;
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
