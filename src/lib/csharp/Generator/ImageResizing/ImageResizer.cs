/*
 * Holds the settings the resizers share: border width, background colour (transparent by default)
 * and target size. Each subclass implements the abstract GetScaledImage.
 */
using System.Drawing;

namespace Dial.Graphics.ImageResizing.Resizers
{
	public abstract class ImageResizer
	{
		private Color _backgroundColor = Color.Transparent;

		public int BorderWidth { get; set; }
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { _backgroundColor = value; }
		}
		public Size TargetSize { get; set; }

		public abstract Image GetScaledImage(Image originalImage);
	}
}
