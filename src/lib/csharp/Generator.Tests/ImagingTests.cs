/*
 * Tests the static Imaging helpers on small bitmaps built in memory: loading and saving in several
 * formats, scaling, brightness, drawing text, overlaying images, colour-space queries and the
 * compliance checks. Halves and Solid make the inputs, and Reload round-trips an image through
 * ImageToByte and ByteToImage so that its RawFormat matches the encoded format. AssertColor
 * compares with a tolerance so lossy JPEG and resampling still pass, and DarkBounds finds where
 * drawn text landed. Tests that touch the disk use a temp file and delete it in a finally block.
 * ResizerTests reuses Halves, Solid and AssertColor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Dial.Graphics.Tests
{
	public class ImagingTests
	{
		internal static Bitmap Halves(int width, int height, Color left, Color right)
		{
			// Clears the whole bitmap to the right colour, then paints the left colour over the
			// first width / 2 columns; with an odd width such as 5, columns 0-1 get the left
			// colour and columns 2-4 the right.
			var bitmap = new Bitmap(width, height);
			using (var g = System.Drawing.Graphics.FromImage(bitmap))
			{
				g.Clear(right);
				using (var brush = new SolidBrush(left))
					g.FillRectangle(brush, 0, 0, width / 2, height);
			}
			return bitmap;
		}

		internal static Bitmap Solid(int width, int height, Color color)
		{
			return Halves(width, height, color, color);
		}

		static Image Reload(Image image, ImageFormat format)
		{
			// The encode and decode give the returned image the raw format of the bytes, which the
			// format and colour-space assertions below depend on.
			return Imaging.ByteToImage(Imaging.ImageToByte(image, format));
		}

		internal static void AssertColor(Color expected, Color actual, int tolerance = 8)
		{
			// Alpha is ignored and each of R, G and B must be within the tolerance on its own; a
			// tolerance of 0 demands an exact match.
			Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
				&& Math.Abs(expected.B - actual.B) <= tolerance, "expected " + expected + ", was " + actual);
		}

		// the rectangle that holds every pixel darker than mid grey
		static Rectangle DarkBounds(Bitmap bitmap)
		{
			// The box starts empty so that the first dark pixel sets all four edges; GetBrightness
			// runs from 0 to 1, so black text counts as dark and a white background does not.
			int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
			for (int y = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
					{
						left = Math.Min(left, x);
						top = Math.Min(top, y);
						right = Math.Max(right, x);
						bottom = Math.Max(bottom, y);
					}
			// Fails when no dark pixel exists, for example if text was drawn entirely outside the
			// canvas.
			Assert.True(right >= 0, "nothing was drawn");
			// FromLTRB treats right and bottom as exclusive, hence the +1: a single dark pixel at
			// (3, 4) gives a 1x1 rectangle at (3, 4).
			return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		[Fact]
		public void LoadsFromFileAndBytes()
		{
			// GetTempFileName creates an empty file; the test overwrites it, and finally deletes
			// it even when an assertion fails.
			string fileName = Path.GetTempFileName();
			try
			{
				Solid(30, 20, Color.Red).Save(fileName, ImageFormat.Png);
				var fromFile = (Bitmap)Imaging.FileToImage(fileName);
				var fromBytes = (Bitmap)Imaging.ByteToImage(File.ReadAllBytes(fileName));

				Assert.Equal(new Size(30, 20), fromFile.Size);
				// PNG is lossless, so the pixel must match exactly.
				AssertColor(Color.Red, fromFile.GetPixel(15, 10), 0);
				Assert.Equal(new Size(30, 20), fromBytes.Size);
				Assert.Equal(ImageFormat.Png, fromBytes.RawFormat);
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void SavesInOwnFormatInGivenFormatAndToFile()
		{
			var jpeg = Reload(Solid(30, 20, Color.Blue), ImageFormat.Jpeg);
			Assert.Equal(ImageFormat.Jpeg, jpeg.RawFormat);
			// ImageToByte without a format is expected to keep the image's own JPEG format.
			Assert.Equal(ImageFormat.Jpeg, Imaging.ByteToImage(Imaging.ImageToByte(jpeg)).RawFormat);
			Assert.Equal(ImageFormat.Bmp, Reload(jpeg, ImageFormat.Bmp).RawFormat);

			string fileName = Path.GetTempFileName();
			try
			{
#pragma warning disable 618
				// Warning 618 is the obsolete-member warning, suppressed just for this call.
				Imaging.ImageToFile(jpeg, fileName);
#pragma warning restore 618
				var saved = (Bitmap)Imaging.FileToImage(fileName);
				Assert.Equal(ImageFormat.Jpeg, saved.RawFormat);
				Assert.Equal(new Size(30, 20), saved.Size);
				// JPEG is lossy, so the default tolerance of 8 is used here.
				AssertColor(Color.Blue, saved.GetPixel(15, 10));
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void ScalesToSizeKeepingRatioWithoutEnlargementAndByFactor()
		{
			var image = Halves(400, 200, Color.Blue, Color.Yellow);

			// Stretching to 100x100 ignores the 2:1 ratio; columns 20 and 80 fall inside the blue
			// and yellow halves.
			var stretched = Imaging.ScaleImage(image, 100, 100);
			Assert.Equal(new Size(100, 100), stretched.Size);
			AssertColor(Color.Blue, stretched.GetPixel(20, 50));
			AssertColor(Color.Yellow, stretched.GetPixel(80, 50));
			// 400x200 into 100x100 keeping the ratio gives 100x50; into 800x800 with both flags
			// set it stays 400x200, and with neither it stretches to 800x800.
			Assert.Equal(new Size(100, 50), Imaging.ScaleImage(image, 100, 100, true, false).Size);
			Assert.Equal(new Size(400, 200), Imaging.ScaleImage(image, 800, 800, true, true).Size);
			Assert.Equal(new Size(800, 800), Imaging.ScaleImage(image, 800, 800, false, false).Size);
			Assert.Equal(new Size(200, 100), Imaging.ScaleImage(image, 0.5).Size);
		}

		[Fact]
		public void ScalingToZeroThrows()
		{
			var image = Solid(40, 20, Color.Red);
			Assert.Throws<ArgumentException>(() => Imaging.ScaleImage(image, 0, 10));
			Assert.Throws<ArgumentException>(() => Imaging.ScaleImage(image, 10, 0));
			// A factor of 0.01 on 40x20 would leave less than one pixel per side, so it is
			// expected to throw like an explicit zero.
			Assert.Throws<ArgumentException>(() => Imaging.ScaleImage(image, 0.01));
		}

		[Fact]
		public void ChangesBrightness()
		{
			// Mid grey leaves room both ways, so +0.2 and -0.2 must each move the red channel by
			// at least 45 and 0 must leave it within 1.
			var grey = Solid(10, 10, Color.FromArgb(128, 128, 128));

			Assert.True(Imaging.ChangeImageBrightness(grey, 0.2f).GetPixel(5, 5).R >= 128 + 45);
			Assert.True(Imaging.ChangeImageBrightness(grey, -0.2f).GetPixel(5, 5).R <= 128 - 45);
			AssertColor(grey.GetPixel(5, 5), Imaging.ChangeImageBrightness(grey, 0f).GetPixel(5, 5), 1);
		}

		[Fact]
		public void WritesTextByAlignmentAndByPosition()
		{
			using (var font = new Font(FontFamily.GenericSansSerif, 12))
			{
				var topLeft = DarkBounds(Imaging.CreateTextImage(Solid(200, 100, Color.White), "Dial", Imaging.TextAlignment.TopLeft, font, Brushes.Black));
				var bottomRight = DarkBounds(Imaging.CreateTextImage(Solid(200, 100, Color.White), "Dial", Imaging.TextAlignment.BottomRight, font, Brushes.Black));
				var middleCenter = DarkBounds(Imaging.CreateTextImage(Solid(200, 100, Color.White), "Dial", Imaging.TextAlignment.MiddleCenter, font, Brushes.Black));
				var byPosition = DarkBounds(Imaging.CreateTextImage(Solid(200, 100, Color.White), "Dial", 120f, 10f, font, Brushes.Black));

				// Font rendering varies, so the checks only place each dark box in a region of the
				// 200x100 canvas.
				Assert.True(topLeft.Left < 10 && topLeft.Top < 10 && topLeft.Right < 100 && topLeft.Bottom < 50, topLeft.ToString());
				Assert.True(bottomRight.Left > 100 && bottomRight.Top > 50 && bottomRight.Right > 190 && bottomRight.Bottom > 85, bottomRight.ToString());
				// A box centred in 200x100 has Left + Right = 200 and Top + Bottom = 100; a
				// difference under 12 keeps the centre within 6 pixels.
				Assert.True(Math.Abs(middleCenter.Left + middleCenter.Right - 200) < 12 && Math.Abs(middleCenter.Top + middleCenter.Bottom - 100) < 12, middleCenter.ToString());
				// Text drawn at (120, 10) may start a little inside that point because of glyph
				// padding: up to 10 pixels across and 15 down.
				Assert.True(byPosition.Left >= 120 && byPosition.Left < 130 && byPosition.Top >= 10 && byPosition.Top < 25, byPosition.ToString());
			}
		}

		[Fact]
		public void WritesRotatedText()
		{
			using (var font = new Font(FontFamily.GenericSansSerif, 12))
			{
				var horizontal = DarkBounds(Imaging.CreateTextImage(Solid(200, 200, Color.White), "Dial Graphics", 20f, 30f, font, Brushes.Black));
				var rotated = DarkBounds(Imaging.CreateRotatedTextImage(Solid(200, 200, Color.White), "Dial Graphics", 20f, 30f, font, Brushes.Black, Imaging.TextRotation.Rotation90));
				var upsideDown = DarkBounds(Imaging.CreateRotatedTextImage(Solid(200, 200, Color.White), "Dial Graphics", 20f, 30f, font, Brushes.Black, Imaging.TextRotation.Rotation180));

				// Same text and origin three ways: horizontal text is more than twice as wide as
				// tall, and 90 degrees makes it tall and under 30 pixels wide, right of and below
				// (20, 30).
				Assert.True(horizontal.Width > 2 * horizontal.Height, horizontal.ToString());
				Assert.True(rotated.Height > 2 * rotated.Width, rotated.ToString());
				Assert.True(rotated.Left >= 20 && rotated.Top >= 30 && rotated.Right < 50, rotated.ToString());
				// At 180 degrees the text stays wide and still lies right of and below the given
				// origin.
				Assert.True(upsideDown.Left >= 20 && upsideDown.Top >= 30 && upsideDown.Width > 2 * upsideDown.Height, upsideDown.ToString());
			}
		}

		[Fact]
		public void CombinesImages()
		{
			var combined = Imaging.CombineImages(Solid(100, 80, Color.White), Solid(10, 10, Color.Red), 5, 5);

			Assert.Equal(new Size(100, 80), combined.Size);
			// The 10x10 overlay at (5, 5) covers 5-14 on both axes, so (7, 7) is red while (3, 3)
			// and (50, 50) keep the white base.
			AssertColor(Color.Red, combined.GetPixel(7, 7), 0);
			AssertColor(Color.White, combined.GetPixel(50, 50), 0);
			AssertColor(Color.White, combined.GetPixel(3, 3), 0);
		}

		[Fact]
		public void TellsColourSpace()
		{
			// Reloaded as PNG so the image carries a file format before its colour space is
			// queried.
			var png = Reload(Solid(20, 20, Color.Green), ImageFormat.Png);

			Assert.True(Imaging.HasEncoding(png, Imaging.JpegEncoding.RGB));
			Assert.True(Imaging.IsRGB(png));
			Assert.False(Imaging.IsCMYK(png));
			Assert.False(Imaging.IsGray(png));
			Assert.False(Imaging.IsYCBCR(png));
			Assert.False(Imaging.IsYCCK(png));
			Assert.Equal("RGB", Imaging.GetImageFormatString(png));
		}

		[Fact]
		public void ChecksUldCompliance()
		{
			var image = Solid(20, 20, Color.Green);
			string fileName = Path.GetTempFileName();
			try
			{
				image.Save(fileName, ImageFormat.Bmp);
				// The same green image is expected to pass as a BMP file and as JPEG bytes and to
				// fail as PNG bytes, covering both the path and byte-array overloads.
				Assert.True(Imaging.IsUldCompliant(fileName));
			}
			finally
			{
				File.Delete(fileName);
			}
			Assert.True(Imaging.IsUldCompliant(Imaging.ImageToByte(image, ImageFormat.Jpeg)));
			Assert.False(Imaging.IsUldCompliant(Imaging.ImageToByte(image, ImageFormat.Png)));
		}

		[Fact]
		public void CreatesCompliantImageAndBytes()
		{
			var wide = Reload(Solid(1024, 256, Color.Green), ImageFormat.Png);
			var tall = Solid(100, 800, Color.Green);

			var bytes = Imaging.CreateCompliantByteArray(wide);
			var compliant = Imaging.ByteToImage(bytes);
			Assert.Equal(ImageFormat.Bmp, compliant.RawFormat);
			// 1024x256 comes back as a 512x128 BMP; 100x800 becomes 64x512, the ratio kept with
			// the longer side at 512, and 300x200 stays unchanged.
			Assert.Equal(new Size(512, 128), compliant.Size);
			Assert.True(Imaging.IsUldCompliant(bytes));
			Assert.Equal(new Size(64, 512), Imaging.CreateCompliantImage(tall).Size);
			Assert.Equal(new Size(300, 200), Imaging.CreateCompliantImage(Solid(300, 200, Color.Green)).Size);
		}
	}
}
