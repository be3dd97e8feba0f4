/*
 * Produces an image of exactly TargetSize minus the border on each side. The original is shrunk to
 * fit inside it, keeping its ratio and never enlarged, then centred on a canvas filled with the
 * background colour.
 */
using System.Drawing;
using Dial.Graphics;

namespace Dial.Graphics.ImageResizing.Resizers
{
	public class FixSizeResizer : ImageResizer
	{
		public override Image GetScaledImage(Image originalImage)
		{
			Size cleanTargetSize = GetCleanTargetSize();
			var passepartout = new Bitmap(originalImage, cleanTargetSize.Width, cleanTargetSize.Height);

			using (var g = System.Drawing.Graphics.FromImage(passepartout))
			{
				g.Clear(BackgroundColor);
			}

			var scaled = Downscale(originalImage);

			// For example, a 600x300 original on a 300x200 canvas scales to 300x150, giving x 0
			// and y 25.
			var x = (passepartout.Width - scaled.Width) / 2;
			var y = (passepartout.Height - scaled.Height) / 2;

			return Imaging.CombineImages(passepartout, scaled, x, y);
		}

		private Image Downscale(Image originalImage)
		{
			var targetSize = GetCleanTargetSize();
			return Imaging.ScaleImage(originalImage, targetSize.Width, targetSize.Height, true, true);
		}

		private Size GetCleanTargetSize()
		{
			return new Size(TargetSize.Width - (2 * BorderWidth), TargetSize.Height - (2 * BorderWidth));
		}
	}
}
