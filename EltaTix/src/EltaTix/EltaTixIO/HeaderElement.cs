/*
 * A serializable triple of tag, description and value strings, filled in one constructor call.
 */
namespace EltaTix
{
	using System;

	[Serializable]
	public struct HeaderElement
	{
		public string tag;
		public string description;
		public string value;

		public HeaderElement(string tag_, string description_, string value_)
		{
			tag=tag_;
			description=description_;
			value=value_;
		}
	}
}
