using System;
using com.intel.adp;

namespace AdpExample
{
	/// <summary>
	/// Asks the AppUp Services Manager whether the debug application is authorized, as an application does at its start.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			try
			{
				AdpApplication application = new AdpApplication(AdpConstants.ADP_DEBUG_APPLICATIONID);
				Console.WriteLine("Authorized: " + AdpConstants.ADP_DEBUG_APPLICATIONID);
				return 0;
			}
			catch (AdpException e)
			{
				Console.WriteLine(e.GetType().Name + " " + e.Code + ": " + e.Message);
				return 1;
			}
		}
	}
}
