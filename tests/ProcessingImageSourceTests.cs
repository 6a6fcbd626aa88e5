using EltaTix;
using Xunit;

public class ProcessingImageSourceTests
{
	[Fact]
	public void GetColorClampsToTheWindowAndMapsTheCenterTo128()
	{
		Assert.Equal(0x000000, ProcessingImageSource.getColor(100, 200, 300, 50, false));
		Assert.Equal(0xFFFFFF, ProcessingImageSource.getColor(100, 200, 300, 1000, false));
		Assert.Equal(0x808080, ProcessingImageSource.getColor(100, 200, 300, 200, false));
		Assert.Equal(0x404040, ProcessingImageSource.getColor(100, 200, 300, 150, false));
	}

	[Fact]
	public void GetColorMapsEachChannelOfAnRgbValue()
	{
		// blue 0x10 below left, green at the center, red above right; alpha becomes 255
		Assert.Equal(unchecked((int)0xFFFF8000), ProcessingImageSource.getColor(0x20, 0x40, 0xC0, 0xF04010, true));
	}
}
