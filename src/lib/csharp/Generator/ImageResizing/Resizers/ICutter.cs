/*
 * Contract for turning an image into a cut-out that fits a passepartout size.
 */
using System.Drawing;

namespace Dial.Graphics.ImageResizing.Resizers
{
	interface ICutter
	{
		Image GetCutOut(Image image, Size passepartoutSize);
	}
}
