/*
 * A cutter that returns the given image unchanged and ignores the passepartout size.
 */
using System.Drawing;

namespace Dial.Graphics.ImageResizing.Resizers
{
	class VoidCutter : ICutter
	{
		#region ICutter implementation

		public Image GetCutOut (Image image, Size passepartoutSize)
		{
			return image;
		}

		#endregion
	}
}
