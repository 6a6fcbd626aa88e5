using System;
using System.Collections;
using System.Drawing;
using aidReady;
using Xunit;

public class ImageProcessorTests
{
	const int Size = 40, Cx = 20, Cy = 20, Radius = 10;

	static int[,] Disc()
	{
		int[,] picture = new int[Size, Size];
		for (int x = 0; x < Size; x++)
			for (int y = 0; y < Size; y++)
				picture[x, y] = (x - Cx) * (x - Cx) + (y - Cy) * (y - Cy) <= Radius * Radius ? 200 : 30;
		return picture;
	}

	[Fact]
	public void TheOutlineOfADiscLiesOnItsBorder()
	{
		ArrayList outline = ImageProcessor.markSingleSegment(Disc(), Cx, Cy, 20);

		Assert.True(outline.Count >= 4 * Radius);
		foreach (Point p in outline)
		{
			double d = Math.Sqrt((p.X - Cx) * (p.X - Cx) + (p.Y - Cy) * (p.Y - Cy));
			Assert.InRange(d, Radius - 1.5, Radius);
		}
	}

	[Fact]
	public void AThresholdThatTakesInTheBackgroundFollowsThePictureEdge()
	{
		ArrayList outline = ImageProcessor.markSingleSegment(Disc(), Cx, Cy, 255);

		Assert.NotEmpty(outline);
		foreach (Point p in outline)
			Assert.True(p.X == 0 || p.Y == 0 || p.X == Size - 1 || p.Y == Size - 1, p.ToString());
	}
}
