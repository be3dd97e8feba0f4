/*
 * Fills a box of TargetSize minus the border on each side. The image is shrunk just enough that
 * one side fits the box while the other covers it, cropped from the chosen corner to the box, and
 * then centred on a canvas of the box size filled with the background colour.
 */
using System.Drawing;
using Dial.Graphics;
using System;

namespace Dial.Graphics.ImageResizing.Resizers
{
	public class CutOutResizer : ImageResizer
	{
		public Corner StartCorner { get; set; }

		public Size ResultingSize
		{
			get { return new Size(TargetSize.Width - 2 * BorderWidth, TargetSize.Height - 2 * BorderWidth); }
		}

		public CutOutResizer()
		{
			StartCorner = Corner.UpperLeft;
		}

		public override Image GetScaledImage(Image originalImage)
		{
			Image scaled = ScaleImage(originalImage);
			Image egalized = EgalizeRatios(scaled);
			Image fittedImage = FitInPassepartout(egalized);
			return fittedImage;
		}

		private Image FitInPassepartout(Image scaledCutimage)
		{
			var newImage = new Bitmap(scaledCutimage, ResultingSize.Width, ResultingSize.Height);
			using (var g = System.Drawing.Graphics.FromImage(newImage)){
				g.Clear(BackgroundColor);
			}

			// Offsets are non-zero only when the cut image is smaller than the box, which happens
			// only if the original was already smaller on that side, since the scale factors never
			// exceed 1.
			int offsetY = ResultingSize.Height > scaledCutimage.Height ? (ResultingSize.Height - scaledCutimage.Height) /2 : 0;
			int offsetX = ResultingSize.Width > scaledCutimage.Width ? (ResultingSize.Width - scaledCutimage.Width) /2 : 0;

			return Imaging.CombineImages (newImage, scaledCutimage, offsetX, offsetY);
		}

		private Image ScaleImage(Image image)
		{
			double factor = GetShrinkFactor(image, ResultingSize);
			return Imaging.ScaleImage(image, factor);
		}

		private Image EgalizeRatios(Image bitmap)
		{
			var cutterFactory = new CutterFactory();
			return cutterFactory.GetCutter(StartCorner).GetCutOut(bitmap, ResultingSize);
		}

		/// <summary>
		/// Taking the larger factor makes the image cover the box. For 400x200 into 100x100 the
		/// factors are 0.25 and 0.5, so 0.5 scales it to 200x100 and the cutter crops the extra
		/// width.
		/// </summary>
		private double GetShrinkFactor(Image originalImage, Size targetSize)
		{
			double widthShrinkFactor = GetShrinkFactor(originalImage.Width, targetSize.Width);
			double heightShrinkFactor = GetShrinkFactor(originalImage.Height, targetSize.Height);
			double shrinkFactor = Math.Max(widthShrinkFactor, heightShrinkFactor);
			return shrinkFactor;
		}

		private double GetShrinkFactor(int currentLength, int targetLength)
		{
			if (targetLength <= currentLength)
			{
				return (double)targetLength / currentLength;
			}
			return 1.0;
		}

		public enum Corner{
			UpperLeft
		}
	}
}
