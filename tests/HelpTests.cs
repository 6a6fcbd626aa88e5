using System;
using System.Windows.Forms;
using Xunit;

[Collection("Gui")]
public class HelpTests
{
	/// <summary>Help > Check for updates, through the update-site stand-in answering the version given (none: no site).</summary>
	static string CheckForUpdates(Func<int, int> siteVersion)
	{
		int thisVersion = int.Parse(Application.ProductVersion.Replace(".", "") + "00");
		UpdateSite site = UpdateSite.Start(0, siteVersion == null ? "" : siteVersion(thisVersion).ToString());
		int port = site.Port;
		if (siteVersion == null)
			site.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		string message = null;
		Gui.Click("checkForUpdatesToolStripMenuItem", Gui.Message(text => message = text, DialogResult.No));
		return message;
	}

	[Fact]
	public void ANewerVersionOffersTheDownload()
	{
		Gui.InProgram(() => Assert.Contains("Updates are available", CheckForUpdates(version => version + 100)));
	}

	[Fact]
	public void TheSameVersionIsTheMostRecent()
	{
		Gui.InProgram(() => Assert.Contains("You have most recent version", CheckForUpdates(version => version)));
	}

	[Fact]
	public void NoSiteMeansTheCheckFailed()
	{
		Gui.InProgram(() => Assert.Contains("This check attempt has failed.", CheckForUpdates(null)));
	}
}
