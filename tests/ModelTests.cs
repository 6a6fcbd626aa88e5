using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EltaTix;
using scans;
using Xunit;

[Collection("Gui")]
public class ModelTests
{
	static readonly int[] Radii = { 10, 14, 18 };

	/// <summary>Opens discs of known radius and outlines each with Autoselect.</summary>
	static void OutlinedDiscs()
	{
		SliceTests.OpenPictures(Radii.Select(SliceTests.Disc).ToArray());
		Gui.Click("toolStripMenuItem4");
		Gui.Click("AutoSelectTool");
		Gui.Tool(true, 0, SliceTests.Center, SliceTests.Center, dialog => dialog.DialogResult = DialogResult.OK);
	}

	static double[] Areas()
	{
		return Gui.Run(() => ((VolumeSettings)Gui.Field("volumeSettings")).sliceAreaInfo.Cast<SliceAreaInfo>().Select(a => a.area).ToArray());
	}

	static T Docked<T>() where T : Control
	{
		return Gui.Run(() => Gui.AllControls(Gui.Form).OfType<T>().Single());
	}

	static string Estimate(string pixelArea, string step, params Action<Form>[] answers)
	{
		VolumeSettings volume = (VolumeSettings)Gui.Field("volumeSettings");
		Gui.Run(() =>
		{
			Gui.Field<TextBox>(volume, "PixelArea").Text = pixelArea;
			Gui.Field<TextBox>(volume, "SlicesStep").Text = step;
		});
		Gui.Answered(() => Gui.Field<Button>(volume, "FormAcceptButton").PerformClick(), answers);
		return Gui.Run(() => Gui.Field<TextBox>(volume, "VolumeValue").Text + " " + Gui.Field<TextBox>(volume, "PixelArea").Text + " " + Gui.Field<TextBox>(volume, "SlicesStep").Text);
	}

	[Fact]
	public void TheVolumeIsTheTrapezoidRuleOverTheOutlinedAreas()
	{
		Gui.InProgram(() =>
		{
			OutlinedDiscs();
			double[] areas = Areas();
			for (int i = 0; i < Radii.Length; i++)
				Assert.InRange(areas[i], 0.85 * Math.PI * Radii[i] * Radii[i], 1.05 * Math.PI * Radii[i] * Radii[i]);

			string[] shown = Estimate("0.5", "2").Split(' ');
			Assert.Equal((areas[0] / 2 + areas[1] + areas[2] / 2) * 2 * 0.5, double.Parse(shown[0]), 6);
			string message = null;
			Assert.Equal(new[] { "1", "1" }, Estimate("abc", "x", Gui.Message(text => message = text)).Split(' ').Skip(1).ToArray());
			Assert.Contains("must be a number", message);
		});
	}

	[Fact]
	public void Show3DDocksAModelWithARingASlice()
	{
		Gui.InProgram(() =>
		{
			OutlinedDiscs();
			Gui.Click("ShowModelBtn");

			ArrayList[] rings = Gui.Field<ArrayList[]>(Docked<ShowModel>(), "points");
			Assert.Equal(Radii.Length, rings.Count(r => r != null));
			Assert.All(rings.Take(Radii.Length), r => Assert.True(r.Count > 10));
		});
	}

	[Fact]
	public void ShowSphereOpensAModelWindowOfItsOwn()
	{
		Gui.InProgram(() =>
		{
			Gui.Click("showTaoToolStripMenuItem");

			ShowModel sphere = Gui.Run(() => Application.OpenForms.OfType<ShowModel>().Single());
			Assert.True(Gui.Run(() => sphere.TopLevel && sphere.Visible));
			Assert.Equal(30, Gui.Field<ArrayList[]>(sphere, "points").Length);
		});
	}

	[Fact]
	public void TheChartShowsTheSliceAreasAndPointCounts()
	{
		Gui.InProgram(() =>
		{
			OutlinedDiscs();
			Gui.Click("SliceAreasInfoTool");

			ChartForm chart = Docked<ChartForm>();
			Assert.Equal(new[] { "Slice Area (mm²)", "Slice Points (count)" }, Gui.Field<ArrayList>(chart, "names").Cast<string>());
			ArrayList series = Gui.Field<ArrayList>(chart, "series");
			Assert.Equal(Areas(), ((ArrayList)series[0]).Cast<double>());
			Assert.Equal(Gui.Run(() => Enumerable.Range(0, Radii.Length).Select(i => (double)SliceTests.Source(i).points.Count).ToArray()), ((ArrayList)series[1]).Cast<double>());
		});
	}

	[Fact]
	public void TheDxfFileHoldsTheFacesBetweenConsecutiveRings()
	{
		Gui.InProgram(() =>
		{
			OutlinedDiscs();
			string path = Path.GetTempFileName() + ".dxf";
			Gui.Click("saveAs3DToolStripMenuItem", Gui.Files("picSave", "AutoCAD DXF file", path));

			string[] lines = File.ReadAllLines(path);
			int ringPoints = Gui.Run(() => Enumerable.Range(0, Radii.Length).Max(i => SliceTests.Source(i).points.Count));
			Assert.Equal(new[] { "0", "SECTION", "2", "ENTITIES" }, lines.Take(4));
			Assert.Equal(2 * ringPoints * (Radii.Length - 1), lines.Count(l => l == "3DFACE"));
			Assert.Equal(new[] { "0", "ENDSEC", "0", "EOF" }, lines.Skip(lines.Length - 4));
		});
	}

	[Fact]
	public void AModelSavedAndOpenedAgainKeepsSlicesOutlinesRulersAndHeaders()
	{
		Gui.InProgram(() =>
		{
			string dicom = new DicomWriter(DicomWriter.Explicit).Text(0x0010, 0x0010, "PN", "Doe^Jane").Text(0x0028, 0x0008, "IS", "2")
				.Image(4, 4, 8, 1).Element(0x7FE0, 0x0010, "OB", Enumerable.Range(0, 32).Select(i => (byte)(i * 8)).ToArray()).Save();
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "DICOM files", dicom));
			Gui.Click("ManualSelectTool");
			foreach (Point p in new[] { new Point(0, 0), new Point(3, 0), new Point(3, 3) })
				Gui.Tool(false, 1, p.X, p.Y);
			Gui.Click("PutLineTool");
			Gui.Tool(true, 0, 1, 2);
			string model = Path.GetTempFileName() + ".3d3";
			Gui.Click("saveAs3DToolStripMenuItem", Gui.Files("picSave", "aidScans Model", model));
			Gui.Click("closeAllToolStripMenuItem");

			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "aidScans Model 3.0", model));

			Assert.Equal(2, Gui.Run(() => ((ArrayList)Gui.Field("ImageSourcesCollection")).Count));
			Assert.Equal(new[] { new Point(0, 0), new Point(3, 0), new Point(3, 3) }, Gui.Run(() => SliceTests.Source(1).points.Cast<Point>().ToArray()));
			Assert.Equal(new Point(51, 2), Gui.Field<Point>(Gui.Run(() => SliceTests.Source(0).controls[0]), "end"));
			Assert.Equal(Color.FromArgb(24, 24, 24), Gui.Run(() => SliceTests.Source(0).RenderImage().GetPixel(3, 0)));
			ArrayList headers = Gui.Run(() => ((HeadersForm)Gui.Field("headersForm")).SerieHeader);
			Assert.Contains(new HeaderElement("(0010,0010)", "Patient's Name", "Doe^Jane"), headers.ToArray());

			// a file of other objects than a model's is refused before they are made
			string other = ModelFile(writer =>
			{
				new BinaryFormatter().Serialize(writer.BaseStream, new ArrayList { new Version(1, 2) });
				new BinaryFormatter().Serialize(writer.BaseStream, new ArrayList());
			});
			string message = null;
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "aidScans Model 3.0", other), Gui.Message(text => message = text));
			Assert.Contains("System.Version", message);
		});
	}

	static string ModelFile(Action<BinaryWriter> write)
	{
		string path = Path.GetTempFileName();
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			write(writer);
		return path;
	}

	static void Slice(BinaryWriter writer, Point[] outline, int width, int height)
	{
		writer.Write((uint)outline.Length);
		foreach (Point p in outline)
		{
			writer.Write(p.X);
			writer.Write(p.Y);
		}
		writer.Write(width);
		writer.Write(height);
		for (int i = 0; i < width * height; i++)
			writer.Write(i * 0x010101);
	}

	[Fact]
	public void Model2And1FilesOpenAsSlicesWithTheirOutlines()
	{
		Gui.InProgram(() =>
		{
			Point[] outline = { new Point(1, 1), new Point(2, 1), new Point(2, 2) };
			string model2 = ModelFile(writer =>
			{
				Slice(writer, outline, 3, 3);
				Slice(writer, Enumerable.Reverse(outline).ToArray(), 3, 3);
			});
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "aidScans Model 2.0", model2));
			Assert.Equal(2, Gui.Run(() => ((ArrayList)Gui.Field("ImageSourcesCollection")).Count));
			Assert.Equal(Enumerable.Reverse(outline), Gui.Run(() => SliceTests.Source(1).points.Cast<Point>().ToArray()));
			Assert.Equal(Color.FromArgb(6, 6, 6), Gui.Run(() => SliceTests.Source(1).RenderImage().GetPixel(0, 2)));

			string model1 = ModelFile(writer =>
			{
				writer.Write((ushort)1);
				writer.Write((ushort)1);
				writer.Write((uint)outline.Length);
				foreach (Point p in outline)
				{
					writer.Write(p.X);
					writer.Write(p.Y);
				}
				Slice(writer, new[] { new Point(2, 2) }, 4, 2);
			});
			Gui.Click("loadToolStripMenuItem", Gui.Files("picOpen", "aidScans Model 1.0", model1));
			Assert.Equal(1, Gui.Run(() => ((ArrayList)Gui.Field("ImageSourcesCollection")).Count));
			Assert.Equal(outline, Gui.Run(() => SliceTests.Source(0).points.Cast<Point>().ToArray()));
			Assert.Equal(new[] { new Point(2, 2) }, Gui.Run(() => SliceTests.Source(0).closeCollection.Cast<Point>().ToArray()));
			Assert.Equal(Color.FromArgb(7, 7, 7), Gui.Run(() => SliceTests.Source(0).RenderImage().GetPixel(3, 1)));
		});
	}
}
