using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DICOMSource;
using EltaTix;
using Xunit;

public class DicomLoaderTests
{
	static ArrayList Load(string path, out ArrayList headers, int loaded = 1)
	{
		ArrayList images = new ArrayList();
		headers = new ArrayList();
		Assert.Equal(loaded, new DICOMLoader().loadImages(path, ref images, ref headers));
		return images;
	}

	static Color Pixel(object source, int x)
	{
		return ((ImageSource)source).RenderImage().GetPixel(x, 0);
	}

	[Fact]
	public void A16BitFileRendersThroughTheWindowAndListsItsHeaders()
	{
		string path = new DicomWriter(DicomWriter.Implicit).Text(0x0010, 0x0010, "PN", "Doe^John")
			.Image(1, 3, 16, 1).Words(0x7FE0, 0x0010, "OW", unchecked((ushort)-100), 100, 300).Save();

		ArrayList headers;
		ProcessingImageSource source = (ProcessingImageSource)Assert.Single(Load(path, out headers));
		source.left = 0; source.center = 100; source.right = 300;

		Assert.Equal(Color.FromArgb(0, 0, 0), Pixel(source, 0));
		Assert.Equal(Color.FromArgb(128, 128, 128), Pixel(source, 1));
		Assert.Equal(Color.FromArgb(255, 255, 255), Pixel(source, 2));
		Assert.Contains(new HeaderElement("(0010,0010)", "Patient's Name", "Doe^John"), headers.ToArray());
		Assert.Contains(new HeaderElement("(0028,0010)", "Rows", "1"), headers.ToArray());

		// pixel representation 0: unsigned
		string unsigned = new DicomWriter(DicomWriter.Implicit).Image(1, 2, 16, 1).Words(0x0028, 0x0103, "US", 0)
			.Words(0x7FE0, 0x0010, "OW", 20000, 40000).Save();
		source = (ProcessingImageSource)Assert.Single(Load(unsigned, out headers));
		source.left = 0; source.center = 20000; source.right = 40000;
		Assert.Equal(Color.FromArgb(255, 255, 255), Pixel(source, 1));
	}

	[Fact]
	public void An8BitFileShowsItsPaletteOrElseGrey()
	{
		string palette = new DicomWriter(DicomWriter.Explicit).Image(1, 2, 8, 1)
			.Words(0x0028, 0x1201, "OW", 0xFFFF, 0x0000).Words(0x0028, 0x1202, "OW", 0x0000, 0x8080)
			.Words(0x0028, 0x1203, "OW", 0x0000, 0xFFFF).Element(0x7FE0, 0x0010, "OB", new byte[] { 0, 1 }).Save();
		string grey = new DicomWriter(DicomWriter.Explicit).Image(1, 2, 8, 1)
			.Element(0x7FE0, 0x0010, "OB", new byte[] { 0, 200 }).Save();
		ArrayList headers;

		ArrayList colored = Load(palette, out headers);
		Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(colored[0], 0));
		Assert.Equal(Color.FromArgb(0, 128, 255), Pixel(colored[0], 1));
		ArrayList greys = Load(grey, out headers);
		Assert.Equal(Color.FromArgb(0, 0, 0), Pixel(greys[0], 0));
		Color light = Pixel(greys[0], 1);
		Assert.True(light.R == light.G && light.G == light.B && light.R > 190, light.ToString());
	}

	[Fact]
	public void AnRgbFileWithASequenceShowsItsColoursAndTheItemsHeaders()
	{
		string path = new DicomWriter(DicomWriter.Explicit)
			.Sequence(0x0008, 0x1140, item => item.Text(0x0008, 0x1155, "UI", "1.2.3"))
			.Image(1, 2, 8, 3).Element(0x7FE0, 0x0010, "OB", new byte[] { 255, 0, 0, 0, 0, 255 }).Save();

		ArrayList headers;
		object source = Assert.Single(Load(path, out headers));

		Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(source, 0));
		Assert.Equal(Color.FromArgb(0, 0, 255), Pixel(source, 1));
		Assert.Contains(new HeaderElement("(0008,1155)", "Referenced SOP Instance UID", "1.2.3"), headers.ToArray());
	}

	[Fact]
	public void AFileOfTwoFramesGivesTwoSources()
	{
		string path = new DicomWriter(DicomWriter.Explicit).Text(0x0028, 0x0008, "IS", "2").Image(1, 1, 8, 1)
			.Element(0x7FE0, 0x0010, "OB", new byte[] { 10, 20 }).Save();
		ArrayList headers;

		Assert.Equal(2, Load(path, out headers).Count);

		// a frame of odd length, its pixel data padded to an even length
		string padded = new DicomWriter(DicomWriter.Explicit).Image(1, 3, 8, 1)
			.Element(0x7FE0, 0x0010, "OB", new byte[] { 10, 20, 30, 0 }).Save();
		Assert.Single(Load(padded, out headers));
	}

	[Fact]
	public void AnEncapsulatedJpegFileIsDecoded()
	{
		Bitmap bmp = new Bitmap(8, 8);
		using (Graphics g = Graphics.FromImage(bmp))
			g.Clear(Color.FromArgb(200, 40, 40));
		MemoryStream jpeg = new MemoryStream();
		bmp.Save(jpeg, ImageFormat.Jpeg);
		string path = new DicomWriter(DicomWriter.Jpeg).Image(8, 8, 8, 3).Encapsulated(jpeg.ToArray()).Save();

		ArrayList headers;
		Color c = Pixel(Assert.Single(Load(path, out headers)), 4);
		Assert.InRange(c.R, 185, 215);
		Assert.InRange(c.G, 25, 55);
		Assert.InRange(c.B, 25, 55);
	}

	[Fact]
	public void FilesThatCannotBeShownAddNothing()
	{
		string text = Path.GetTempFileName();
		File.WriteAllText(text, "neither DICOM nor ACR-NEMA");
		string shortPixels = new DicomWriter(DicomWriter.Explicit).Image(2, 2, 8, 1)
			.Element(0x7FE0, 0x0010, "OB", new byte[] { 1, 2 }).Save();
		ArrayList headers;

		Assert.Empty(Load(text, out headers));
		Assert.Empty(Load(shortPixels, out headers, 0));
	}
}
