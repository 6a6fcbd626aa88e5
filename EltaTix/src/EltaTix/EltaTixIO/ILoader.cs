namespace EltaTix
{
	using System.Collections;

	/// <summary>
	/// Loader - abstract class for file io
	/// </summary>
	public abstract class ILoader
	{
		public abstract string Description
		{
			get;
		}

		/// <summary>
		/// loadImages takes both lists by ref, so an implementation may replace them.
		/// </summary>
		public abstract string TypeFilter
		{
			get;
		}

		/// <summary>
		/// Loader - load images from file
		/// </summary>
		public abstract int loadImages(string fileName, ref ArrayList imageCollection, ref ArrayList headers);
	}

}
