using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CheckedImage;
using EltaTix;
using scans;
using Xunit;

[Collection("Gui")]
public class SliceTests
{
	public const int Size = 60, Center = 30;

	/// <summary>A picture of a light disc on a dark ground.</summary>
	public static string Disc(int radius)
	{
		Bitmap bmp = new Bitmap(Size, Size);
		using (Graphics g = Graphics.FromImage(bmp))
		{
			g.Clear(Color.FromArgb(40, 40, 40));
			g.FillEllipse(new SolidBrush(Color.FromArgb(200, 200, 200)), Center - radius, Center - radius, 2 * radius, 2 * radius);
		}
		string path = Path.GetTempFileName() + ".png";
		bmp.Save(path, ImageFormat.Png);
		return path;
	}

	public static void OpenPictures(params string[] paths)
	{
		Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "Pictures", paths));
	}

	static frmDoc.ImagesPictureBox Grid { get { return ((frmDoc)Gui.Field("doc")).imageCheckCollection; } }
	static ProcessMonitorGrid Monitor { get { return ((frmMonitor)Gui.Field("monitor")).processMonitorGrid; } }
	static ComboBox SlicesList { get { return Gui.Field<ComboBox>(Gui.Field("volumeSettings"), "SlicesList"); } }
	public static ProcessingImageSource Source(int i) { return (ProcessingImageSource)((ArrayList)Gui.Field("ImageSourcesCollection"))[i]; }

	static bool[] Selection(Func<int, bool> selected)
	{
		return Gui.Run(() => Enumerable.Range(0, Grid.Count).Select(selected).ToArray());
	}

	[Fact]
	public void PicturesOpenIntoTheGridAndTheirSelectionIsMirroredAndClosed()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(10), Disc(12), Disc(14));

			Assert.Equal(3, Gui.Run(() => Grid.Count));
			Assert.Equal(3, Gui.Run(() => Monitor.Count));
			Assert.Equal(3, Gui.Run(() => SlicesList.Items.Count));
			Gui.Click("toolStripMenuItem4");
			Assert.Equal(new[] { true, true, true }, Selection(Monitor.getSelected));
			Gui.Run(() => Grid.setSelected(1, false));
			Gui.Click("invertSelectionToolStripMenuItem");
			Assert.Equal(new[] { false, true, false }, Selection(Monitor.getSelected));
			Gui.Click("toolStripMenuItem6");
			Assert.Equal(2, Gui.Run(() => Grid.Count));
			Assert.Equal(2, Gui.Run(() => SlicesList.Items.Count));
			Gui.Click("toolStripMenuItem4");
			Gui.Click("clearSelectionToolStripMenuItem");
			Assert.Equal(new[] { false, false }, Selection(Grid.getSelected));
			Assert.Equal(new[] { false, false }, Selection(Monitor.getSelected));
			Gui.Click("closeAllToolStripMenuItem");
			Assert.Equal(0, Gui.Run(() => Grid.Count + Monitor.Count + SlicesList.Items.Count));
		});
	}

	[Fact]
	public void DicomFilesOpenWithTheirHeaders()
	{
		Gui.InProgram(() =>
		{
			Gui.Click("showHeadersToolStripMenuItem");
			DicomWriter file = new DicomWriter(DicomWriter.Explicit);
			// more headers than a sort that is not stable keeps in their order
			for (int element = 0x0020; element < 0x0040; element++)
				file.Text(0x0008, element, "LO", "x");
			string path = file.Text(0x0010, 0x0010, "PN", "Doe^Jane").Image(2, 2, 8, 1)
				.Element(0x7FE0, 0x0010, "OB", new byte[] { 1, 2, 3, 4 }).Save();
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "DICOM files", path));

			Assert.Equal(1, Gui.Run(() => Grid.Count));
			ArrayList headers = Gui.Run(() => ((HeadersForm)Gui.Field("headersForm")).SerieHeader);
			Assert.Contains(new HeaderElement("(0010,0010)", "Patient's Name", "Doe^Jane"), headers.ToArray());
			string[] tags = headers.Cast<HeaderElement>().Select(h => h.tag).ToArray();
			Assert.Equal(tags.OrderBy(tag => tag, StringComparer.Ordinal), tags);
		});
	}

	[Fact]
	public void APictureOpenedUnderTheModelTypeKeepsItsColours()
	{
		Gui.InProgram(() =>
		{
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "aidScans Model 3.0", Disc(10)));

			Assert.Equal(Color.FromArgb(200, 200, 200), Gui.Run(() => Source(0).RenderImage().GetPixel(Center, Center)));
			Assert.Equal(Color.FromArgb(40, 40, 40), Gui.Run(() => Source(0).RenderImage().GetPixel(0, 0)));
		});
	}

	[Fact]
	public void AutoselectOutlinesTheRegionOnEverySelectedSlice()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(20), Disc(20), Disc(20));
			Gui.Run(() => Grid.setSelected(2, true));
			Gui.Click("AutoSelectTool");
			Gui.Tool(true, 0, Center, Center, dialog => dialog.DialogResult = DialogResult.OK);

			foreach (int i in new[] { 0, 2 })
			{
				ArrayList outline = Gui.Run(() => Source(i).points);
				Assert.All(outline.Cast<Point>(), p => Assert.InRange(Math.Sqrt((p.X - Center) * (p.X - Center) + (p.Y - Center) * (p.Y - Center)), 17, 21.5));
				double area = Gui.Run(() => ((SliceAreaInfo)((VolumeSettings)Gui.Field("volumeSettings")).sliceAreaInfo[i]).area);
				Assert.InRange(area, 0.85 * Math.PI * 400, 1.05 * Math.PI * 400);
			}
			Assert.Null(Gui.Run(() => Source(1).points));
			Assert.Equal(new[] { false, false, true }, Selection(Grid.getSelected));
		});
	}

	[Fact]
	public void CancellingAutoselectRemovesTheOutline()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(20));
			Gui.Click("AutoSelectTool");
			Gui.Tool(true, 0, Center, Center, dialog => dialog.DialogResult = DialogResult.Cancel);

			Assert.Null(Gui.Run(() => Source(0).points));
		});
	}

	[Fact]
	public void SelectAndBorderDrawWhereTheMouseGoes()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(10));
			Gui.Click("ManualSelectTool");
			Point[] square = { new Point(5, 5), new Point(45, 5), new Point(45, 45), new Point(5, 45) };
			foreach (Point p in square)
				Gui.Tool(false, 0, p.X, p.Y);
			Assert.Equal(square, Gui.Run(() => Source(0).points.Cast<Point>().ToArray()));
			Gui.Click("BorderTool");
			Gui.Tool(true, 0, 1, 2);
			Gui.Tool(false, 0, 3, 4);
			Assert.Equal(new[] { new Point(1, 2), new Point(3, 4) }, Gui.Run(() => Source(0).border.Cast<Point>().ToArray()));
		});
	}

	[Fact]
	public void WindowCenterChangesTheSelectedSlicesOnly()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(10), Disc(10));
			Gui.Run(() => Grid.setSelected(1, true));
			Gui.Click("WindowCenterTool", dialog =>
			{
				Gui.Field<TrackBar>(dialog, "RightColor").Value = 300;
				Gui.Field<TrackBar>(dialog, "CenterColor").Value = 100;
				Gui.Field<TrackBar>(dialog, "LeftColor").Value = 50;
				dialog.DialogResult = DialogResult.OK;
			});

			Assert.Equal((0, 128, 255), Gui.Run(() => (Source(0).left, Source(0).center, Source(0).right)));
			Assert.Equal((50, 100, 300), Gui.Run(() => (Source(1).left, Source(1).center, Source(1).right)));
		});
	}

	[Fact]
	public void TheRulerPutsALineThatShowsItsLength()
	{
		Gui.InProgram(() =>
		{
			OpenPictures(Disc(10));
			Gui.Click("PutLineTool");
			Gui.Tool(true, 0, 5, 10);

			object line = Assert.Single(Gui.Run(() => Source(0).controls.ToArray()));
			Assert.Equal(new Point(5, 10), Gui.Field<Point>(line, "start"));
			Assert.Equal(new Point(55, 10), Gui.Field<Point>(line, "end"));
			Control shown = Gui.Run(() => Gui.AllControls(Grid).Single(c => c.GetType().Name == "LineSegmentControl"));
			Assert.Equal("50", Gui.Run(() => Gui.Field<ToolTip>(shown, "tt").GetToolTip(shown)));
			Assert.Null(Gui.Run(() => ((ToolHandler)Gui.Field("CurrentToolHandler")).OnMouseDown));
		});
	}

	[Fact]
	public void ErrorPaths()
	{
		Gui.InProgram(() =>
		{
			string message = null;
			Gui.Click("SliceAreasInfoTool", Gui.Message(text => message = text));
			Assert.Contains("Select some slices to view this", message);

			string text = Path.GetTempFileName();
			File.WriteAllText(text, "no picture");
			OpenPictures(text);
			Assert.Equal(0, Gui.Run(() => Grid.Count));

			Gui.Run(() => ((ToolStripTextBox)Gui.Field("ColumnsTextBox")).Text = "x");
			Gui.Click("toolStripButton1");
			Assert.Equal(new Size(3, 2), Gui.Run(() => Grid.DisplayWindowSize));
			Assert.Equal("3", Gui.Run(() => ((ToolStripTextBox)Gui.Field("ColumnsTextBox")).Text));
		});
	}
}
