/*
 * Shrinks an image to fit within TargetSize minus the border, keeping its ratio and never
 * enlarging it, so one side may come out smaller.
 */
using System.Drawing;
using Dial.Graphics;

namespace Dial.Graphics.ImageResizing.Resizers
{
	public class FreeRatioResizer : ImageResizer
	{
		public override Image GetScaledImage(Image originalImage)
		{
			Size cleanTargetSize = GetCleanTargetSize();

			return Downscale(originalImage, cleanTargetSize);
		}

		private Image Downscale(Image originalImage, Size targetSize)
		{
			return Imaging.ScaleImage(originalImage, targetSize.Width, targetSize.Height, true, true);
		}

		private Size GetCleanTargetSize()
		{
			return new Size(TargetSize.Width - (2 * BorderWidth), TargetSize.Height - (2 * BorderWidth));
		}
	}
}
