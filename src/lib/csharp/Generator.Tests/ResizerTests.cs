/*
 * Tests four resizers, each configured through properties and run through GetScaledImage on the
 * shared 400x200 blue and yellow bitmap or on solid images. A BorderWidth of 5 takes 10 pixels off
 * the target in each direction, so a 100x100 target yields at most 90x90. The asserted sizes pin
 * down snapping to column spans, cutting from a corner, centring on a background and ratio-keeping
 * without enlargement.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Dial.Graphics.ImageResizing.Resizers;
using Xunit;

namespace Dial.Graphics.Tests
{
	public class ResizerTests
	{
		/// <summary>
		/// Shared by several tests; its left 200 columns are blue and its right 200 yellow.
		/// </summary>
		static readonly Bitmap BlueYellow = ImagingTests.Halves(400, 200, Color.Blue, Color.Yellow);

		static Size GridScaledSize(int maxColumnCount, int imageWidth)
		{
			// Columns 100 wide with 20 spacing give spans of 100 + 120k pixels, for k from 0 up to
			// MaxColumnCount - 1.
			var resizer = new ColumnGridResizer { ColumnContentWidth = 100, ColumnSpacing = 20, MaxColumnCount = maxColumnCount, BorderWidth = 5 };
			return resizer.GetScaledImage(ImagingTests.Solid(imageWidth, 200, Color.Blue)).Size;
		}

		[Fact]
		public void ColumnGridResizerSnapsToWidestFittingSpan()
		{
			// spans of 100, 220, 340 and 460 pixels; 340 is the widest that fits 400, less twice the border
			Assert.Equal(new Size(330, 165), GridScaledSize(4, 400));
			// With at most two columns the spans are 100 and 220; 220 fits 390, and less the
			// border gives 210, with the height halved to 105.
			Assert.Equal(new Size(210, 105), GridScaledSize(2, 400));
			// An 80-pixel-wide image is narrower than every span and is returned unchanged.
			Assert.Equal(new Size(80, 200), GridScaledSize(4, 80));
		}

		[Fact]
		public void CutOutResizerCutsFromUpperLeft()
		{
			var resizer = new CutOutResizer { TargetSize = new Size(100, 100), BorderWidth = 5 };
			// Decoded from PNG so the cut is checked on a loaded image as well as on one built in
			// memory.
			var loaded = Imaging.ByteToImage(Imaging.ImageToByte(BlueYellow, ImageFormat.Png));

			foreach (var image in new[] { BlueYellow, loaded })
			{
				var result = (Bitmap)resizer.GetScaledImage(image);
				// 100 less twice the 5-pixel border gives 90x90, cut from the blue upper left with
				// no shrinking, so every sampled pixel is blue.
				Assert.Equal(new Size(90, 90), result.Size);
				ImagingTests.AssertColor(Color.Blue, result.GetPixel(2, 2));
				ImagingTests.AssertColor(Color.Blue, result.GetPixel(45, 45));
				ImagingTests.AssertColor(Color.Blue, result.GetPixel(87, 87));
			}
		}

		[Fact]
		public void CutOutResizerRejectsUnknownCorner()
		{
			var resizer = new CutOutResizer { TargetSize = new Size(100, 100), StartCorner = (CutOutResizer.Corner)7 };
			// The test expects the value 7 to match no Corner member, so GetScaledImage throws
			// ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => resizer.GetScaledImage(BlueYellow));
		}

		[Fact]
		public void FixSizeResizerCentresOnBackground()
		{
			var resizer = new FixSizeResizer { TargetSize = new Size(100, 100), BorderWidth = 5, BackgroundColor = Color.Red };
			var result = (Bitmap)resizer.GetScaledImage(BlueYellow);

			// 400x200 fitted into 90x90 becomes 90x45, centred with red bands above and below; x
			// 10 lies in the blue half and x 80 in the yellow.
			Assert.Equal(new Size(90, 90), result.Size);
			ImagingTests.AssertColor(Color.Red, result.GetPixel(45, 0));
			ImagingTests.AssertColor(Color.Red, result.GetPixel(45, 89));
			ImagingTests.AssertColor(Color.Blue, result.GetPixel(10, 45));
			ImagingTests.AssertColor(Color.Yellow, result.GetPixel(80, 45));
		}

		[Fact]
		public void FreeRatioResizerKeepsRatioWithoutEnlargement()
		{
			var resizer = new FreeRatioResizer { TargetSize = new Size(100, 100), BorderWidth = 5 };

			// 400x200 fits 90x90 as 90x45 with no padding added, while 40x20 is already smaller
			// and keeps its size.
			Assert.Equal(new Size(90, 45), resizer.GetScaledImage(BlueYellow).Size);
			Assert.Equal(new Size(40, 20), resizer.GetScaledImage(ImagingTests.Solid(40, 20, Color.Blue)).Size);
		}
	}
}
