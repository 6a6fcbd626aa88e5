using System.Windows.Forms;
using DockDotNET;
using scans;
using Xunit;

[Collection("Gui")]
public class Form1Tests
{
	[Fact]
	public void TheProgramStartsWithAboutAndOffersBothPlugins()
	{
		Gui.InProgram(() =>
		{
			Assert.Equal("About", Gui.StartDialog);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, "firstTime.done")));
			string filter = Gui.Run(() => ((OpenFileDialog)Gui.Field("picOpen")).Filter);
			Assert.Contains("|DICOM files|*.dcm", filter);
			Assert.Contains("|Pictures|*.*", filter);
			Assert.True(Gui.Run(() => ((DockWindow)Gui.Field("doc")).IsVisible));
		});
	}

	[Fact]
	public void TheViewMenuHidesAndShowsTheMonitorAndVolumeWindows()
	{
		Gui.InProgram(() =>
		{
			foreach (string[] item in new[] { new[] { "imageProcessingMonitorToolStripMenuItem", "monitor" }, new[] { "volumeEvaluationToolStripMenuItem", "volumeSettings" } })
			{
				DockWindow window = (DockWindow)Gui.Field(item[1]);
				Gui.Click(item[0]);
				Assert.False(Gui.Run(() => window.IsVisible || window.Visible));
				Gui.Click(item[0]);
				Assert.True(Gui.Run(() => window.IsVisible && window.HostContainer != null));
			}
		});
	}

	[Fact]
	public void HelpAboutShowsTheDialog()
	{
		Gui.InProgram(() =>
		{
			string shown = null;
			Gui.Click("aboutToolStripMenuItem", about =>
			{
				shown = about.GetType().Name;
				Assert.Contains(Gui.AllControls(about), c => c.Text == Gui.Form.Text);
				about.DialogResult = DialogResult.OK;
			});
			Assert.Equal("About", shown);
		});
	}
}
