using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EltaTix;
using stdimage;
using Xunit;

public class PictureLoaderTests
{
	[Fact]
	public void LoadsAPictureAndRendersItsPixelsWithTheDefaultWindow()
	{
		string path = Path.GetTempFileName();
		Bitmap bmp = new Bitmap(3, 2);
		Color[] colors = { Color.FromArgb(10, 20, 30), Color.FromArgb(200, 128, 0), Color.FromArgb(255, 255, 255),
			Color.FromArgb(0, 0, 0), Color.FromArgb(129, 64, 250), Color.FromArgb(90, 180, 45) };
		for (int i = 0; i < 6; i++)
			bmp.SetPixel(i % 3, i / 3, colors[i]);
		bmp.Save(path, ImageFormat.Png);
		ArrayList images = new ArrayList(), headers = new ArrayList();

		Assert.Equal(1, new PictureLoader().loadImages(path, ref images, ref headers));

		ProcessingImageSource source = Assert.IsAssignableFrom<ProcessingImageSource>(Assert.Single(images));
		Assert.Equal((0, 128, 255), (source.left, source.center, source.right));
		Bitmap rendered = source.RenderImage();
		for (int i = 0; i < 6; i++)
			Assert.Equal(colors[i].ToArgb(), rendered.GetPixel(i % 3, i / 3).ToArgb());
	}

	[Fact]
	public void AFileThatIsNoPictureAddsNothing()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "no picture here");
		ArrayList images = new ArrayList(), headers = new ArrayList();

		Assert.Equal(0, new PictureLoader().loadImages(path, ref images, ref headers));
		Assert.Empty(images);
	}
}
