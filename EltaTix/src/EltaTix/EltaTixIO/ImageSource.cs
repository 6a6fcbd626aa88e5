/*
 * Contract: render a bitmap on demand and expose a list of controls.
 */
namespace EltaTix
{
	using System.Collections;
	using System.Drawing;
	
	
	public interface ImageSource
	{
		Bitmap RenderImage();
		ArrayList Controls
		{
			get;
		}
	}

}
