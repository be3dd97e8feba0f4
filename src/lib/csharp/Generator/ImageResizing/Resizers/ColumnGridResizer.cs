/*
 * Shrinks an image so its width equals the widest column span that fits inside it, minus the
 * border on both sides. At most MaxColumnCount columns are used. The aspect ratio is kept and the
 * image is never enlarged.
 */
using Dial.Graphics;
using System.Drawing;

namespace Dial.Graphics.ImageResizing.Resizers
{
	public class ColumnGridResizer : ImageResizer
	{
		public int ColumnContentWidth { get; set; }
		public int ColumnSpacing { get; set; }
		public int MaxColumnCount { get; set; }

		public override Image GetScaledImage(Image originalImage)
		{
			int fittingGridWidth = CalculateFittingGridWidth(originalImage);
			return Downscale(originalImage, fittingGridWidth);
		}

		/// <summary>
		/// With content width 100, spacing 20 and image width 350, spans of 100, 220 and 340 fit
		/// but 460 does not, so the result is 340. A narrower image still gets one column width,
		/// and a MaxColumnCount below 1 yields 0.
		/// </summary>
		private int CalculateFittingGridWidth(Image originalImage)
		{
			int fittingWidth = 0;
			for (int currentColumnCount = 1; currentColumnCount <= MaxColumnCount; currentColumnCount++)
			{
				fittingWidth = GetWidthOfColumnSpan(currentColumnCount);

				if (GetWidthOfColumnSpan(currentColumnCount + 1) > originalImage.Width)
					break;
			}
			return fittingWidth;
		}

		int GetWidthOfColumnSpan(int columnSpanCount)
		{
			return ColumnContentWidth * columnSpanCount + (ColumnSpacing * (columnSpanCount - 1));
		}

		protected Image Downscale(Image originalImage, int fittingGridWidth)
		{
			double factor = GetScaleFactor(originalImage.Width, fittingGridWidth - BorderWidth * 2);

			return Imaging.ScaleImage(originalImage, factor);
		}

		private double GetScaleFactor(int originalWidth, int newWidth)
		{
			if (newWidth <= originalWidth)
			{
				return (double)newWidth / originalWidth;
			}
			return 1.0;
		}
	}
}
