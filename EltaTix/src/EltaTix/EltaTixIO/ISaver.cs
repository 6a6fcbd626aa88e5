namespace EltaTix
{
	using System.Collections;

	/// <summary>
	/// Saver - abstract class for file io
	/// </summary>
	public abstract class ISaver
	{
		public abstract string Description
		{
			get;
		}

		/// <summary>
		/// saveImages gets the lists by value, so it can alter contents but not replace them.
		/// </summary>
		public abstract string TypeFilter
		{
			get;
		}

		/// <summary>
		/// Saver - save images to file
		/// </summary>
		public abstract int saveImages(string fileName, ArrayList imageCollection, ArrayList headers);
	}
}
