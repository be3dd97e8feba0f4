/*
 * Maps a CutOutResizer corner to the cutter that crops an image to the passepartout size. Only the
 * upper-left corner is handled; any other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Dial.Graphics.ImageResizing.Resizers
{
	class CutterFactory
	{
		internal ICutter GetCutter(CutOutResizer.Corner startCuttingAtCorner)
		{
			switch (startCuttingAtCorner){
			case CutOutResizer.Corner.UpperLeft:
				return new UpperLeftCutter();
			default:
				throw new ArgumentOutOfRangeException("startCuttingAtCorner");
			}
		}
	}

	class UpperLeftCutter : ICutter
	{
		#region ICutter implementation

		public System.Drawing.Image GetCutOut (System.Drawing.Image image, System.Drawing.Size passepartoutSize)
		{
			// Each side is clipped to the smaller of the image and the box, so a smaller image
			// keeps its size and a larger one is cropped.
			int newWidth = Math.Min (image.Width, passepartoutSize.Width);
			int newHeight = Math.Min (image.Height, passepartoutSize.Height);

			return CutImage(image, new System.Drawing.Size(newWidth, newHeight));
		}

		private System.Drawing.Image CutWidth(System.Drawing.Image image, int newWidth)
		{
			return CutImage(image, new System.Drawing.Size(newWidth, image.Height));
		}

		private System.Drawing.Image CutHeight(System.Drawing.Image image, int newHeight)
		{
			return CutImage(image, new System.Drawing.Size(image.Width, newHeight));
		}

		private System.Drawing.Image CutImage(System.Drawing.Image image, System.Drawing.Size newSize)
		{
			// The bitmap is sized to the cut. Clearing it and drawing the source at the origin
			// keeps the top-left part, and whatever lies beyond the new size falls off.
			var newImage = new System.Drawing.Bitmap(image, newSize.Width, newSize.Height);
			using (var g = System.Drawing.Graphics.FromImage(newImage))
			{
				g.Clear(System.Drawing.Color.Transparent);
				g.DrawImageUnscaled(image, 0, 0);
			}

			return newImage;
		}

		#endregion
	}
}
