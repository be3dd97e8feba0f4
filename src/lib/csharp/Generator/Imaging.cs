using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Dial.Graphics
{
	/// <summary>
	/// this is the image handling class
	/// </summary>
	public static class Imaging
	{
	    /// <summary>
		/// Creates a image from a filename
		/// </summary>
		/// <param name="fileName">the file</param>
		/// <returns>the image</returns>
		public static Image FileToImage(string fileName)
		{
			// The whole file is read into memory and decoded from the bytes. The image therefore
			// does not depend on the file staying open.
			FileInfo fileInfo = new FileInfo(fileName);
			FileStream fileStream = fileInfo.OpenRead();
			byte[] bytes = new byte[fileInfo.Length];
			fileStream.Read(bytes, 0, bytes.Length);
			fileStream.Close();
			fileStream.Dispose();

			fileStream = null;
			fileInfo = null;
			return ByteToImage(bytes);
		}

		/// <summary>
		/// Creates an image from a byte array
		/// </summary>
		/// <param name="bytes">The image as byte array</param>
		/// <returns>the image</returns>
		public static Image ByteToImage(byte[] bytes)
		{
			// Image.FromStream throws ArgumentException when the bytes are not a decodable image.
			MemoryStream memoryStream = new MemoryStream(bytes);
			Image image = Image.FromStream(memoryStream);
			// the stream stays open: GDI+ reads from it for the life of the image
			return image;
		}

		/// <summary>
		/// PNG files managed by image.Save() and above Methods will cause trouble. Some GDI+ issue sry
		/// </summary>
		[Obsolete("Can cause trouble with PNG or other formats.")]
		public static void ImageToFile(Image image, string fileName)
		{
			// Re-encodes in the source's RawFormat through ImageToByte before writing.
			byte[] bytes = ImageToByte(image);
	        ImageToFile(bytes, fileName);
		}

		/// <summary>
		/// PNG files managed by image.Save() and above Methods will cause trouble. Some GDI+ issue sry
		/// </summary>
		[Obsolete("Can cause trouble with PNG or other formats.")]
	    public static void ImageToFile(byte[] bytes, string fileName)
		{
			//creates a file system stream
			FileStream fileStream = File.Create(fileName);

			//writes every byte to the filestream
			for (int i = 0; i < bytes.Length; i++)
			{
				fileStream.WriteByte(bytes[i]);
			}

			// closes the fileStream
			fileStream.Close();
			fileStream.Dispose();
		}

		/// <summary>
		/// Creates a byte array from an image
		/// </summary>
		/// <param name="image">the image</param>
		/// <returns>the image as byte array</returns>
		public static byte[] ImageToByte(Image image)
		{
			// Saves a new Bitmap copy, so the source image itself is not the object being written.
			// The encoder is still chosen by the source's RawFormat.
			byte[] bytes = null;

			// the memory stream where we will save the image
			MemoryStream memoryStream = new MemoryStream();

			// creates a bitmap from the image
			Bitmap imageBitmap = new Bitmap(image);

			// saves the image in the stream
			imageBitmap.Save(memoryStream, image.RawFormat);

			// prepares the stream
			memoryStream.Flush();

			// saves the stream to the output
			bytes = memoryStream.ToArray();

			// closes the memoryStream
			memoryStream.Close();
			memoryStream.Dispose();

			// disposes the bitmap
			imageBitmap.Dispose();

			return bytes;
		}

		/// <summary>
		/// Creates a byte array from an image
		/// </summary>
		/// <param name="image">the image</param>
		/// <returns>the image as byte array</returns>
		public static byte[] ImageToByte(Image image, ImageFormat imageFormat)
		{
			byte[] bytes = null;

			// Same as ImageToByte(Image), except the caller picks the encoder;
			// CreateCompliantByteArray passes Bmp.
			Bitmap imageBitmap = new Bitmap(image);
			MemoryStream memoryStream = new MemoryStream();

			// saves the image into a stream
			imageBitmap.Save(memoryStream, imageFormat);

			// prepares the stream and saves the stream to the return value
			memoryStream.Flush();
			bytes = memoryStream.ToArray();

			//closes and disposes the stream
			memoryStream.Close();
			memoryStream.Dispose();

			imageBitmap.Dispose();

			return bytes;
		}

		/// <summary>
		/// The cast makes this float division. Example: 300 over 1200 gives 0.25, where integer
		/// division would give 0.
		/// </summary>
		private static float ScaleFactor(int destinationValue, int originValue)
		{
			return (float)destinationValue / originValue;
		}

		private static Bitmap CreateNewResizedImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode,
													PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement)
		{
			// Both destination sides must be positive before any factor is computed.
			if (destinationHeight <= 0)
				throw new ArgumentException("Destination height must be greater than zero.");

			if (destinationWidth <= 0)
				throw new ArgumentException("Destination width must be greater than zero.");

			// calculates the factor we need to scale the width and height
			var widthScaleFactor = ScaleFactor(destinationWidth, originImage.Width);
			var heightScaleFactor = ScaleFactor(destinationHeight, originImage.Height);

			if (widthScaleFactor == 0 || heightScaleFactor == 0)
				throw new ArgumentException("At least one scaling factor is zero.");

			// With keepRatio both axes take the smaller factor, so the result fits inside the box.
			// Example: 800x400 into 200x200 gives 0.25 and 0.5; 0.25 yields 200x100.
			if (keepRatio)	// scale the bigger pic also with the smaller scaleFactor
			{
				if (widthScaleFactor > heightScaleFactor)
					widthScaleFactor = heightScaleFactor;
				else
					heightScaleFactor = widthScaleFactor;
			}

			// This is applied after the ratio step, so both factors clamp alike and the ratio is
			// kept. Example: 100x50 into 400x400 gives 4, clamped to 1, so the size stays 100x50.
			if (noEnlargement) // never upsample the image, it is too ugly.
			{
				widthScaleFactor = Math.Min(widthScaleFactor, 1);
				heightScaleFactor = Math.Min(heightScaleFactor, 1);
			}

			// scales the image
			var newSize = new Size((int)Math.Round(originImage.Width * widthScaleFactor), (int)Math.Round(originImage.Height * heightScaleFactor));

			// The Bitmap constructor already draws a default-quality copy. Clear wipes it, so only
			// the DrawImage below, with the chosen modes, shows.
			Bitmap destinationImage = new Bitmap(originImage, newSize.Width, newSize.Height);
			System.Drawing.Graphics imageReworker = System.Drawing.Graphics.FromImage(destinationImage);
			imageReworker.Clear(Color.Transparent);
			imageReworker.InterpolationMode = interpolationMode;
			imageReworker.PixelOffsetMode = pixelOffsetMode;
			imageReworker.SmoothingMode = smoothingMode;
			// The full source rectangle is stretched to newSize in pixel units, whatever the
			// source resolution.
			imageReworker.DrawImage(originImage, new Rectangle(0, 0, newSize.Width, newSize.Height), new Rectangle(0, 0, originImage.Width, originImage.Height), GraphicsUnit.Pixel);
			imageReworker.Dispose();

			return destinationImage;
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight)
		{
			// Neither keeps the ratio nor blocks enlargement, so the output has exactly the
			// requested size and may be distorted.
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, InterpolationMode.HighQualityBicubic,
				PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, false, false);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode,
			SmoothingMode smoothingMode)
		{
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode, PixelOffsetMode.HighQuality, smoothingMode, false, false);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode,
				PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode)
		{
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode, pixelOffsetMode, smoothingMode, false, false);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight, bool keepRatio, bool noEnlargement)
		{
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, InterpolationMode.HighQualityBicubic, PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, keepRatio, noEnlargement);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode,
			SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement)
		{
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode, PixelOffsetMode.HighQuality, smoothingMode, keepRatio, noEnlargement);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode,
			PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement)
		{
			return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode, pixelOffsetMode, smoothingMode, keepRatio, noEnlargement);
		}

		/// <summary>
		/// This method creates a new cool image.
		/// </summary>
		public static Bitmap ScaleImage(Image originImage, double scaleFactor)
		{
			// The cast truncates. Example: 333 x 0.5 = 166.5 becomes 166. A factor small enough to
			// give 0 makes CreateNewResizedImage throw.
			int newWidth = (int)(originImage.Width * scaleFactor);
			int newHeight = (int)(originImage.Height * scaleFactor);

			return CreateNewResizedImage(originImage, newWidth, newHeight, InterpolationMode.HighQualityBicubic, PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, false, false);
		}

		/// <summary>
		/// Changes the brightness of the image
		/// </summary>
		/// <param name="originImage">the origin image</param>
		/// <param name="brightnessLevel">the brightness level, from -1 to 1 (-1 = black; 0 = dunno; 1 = white)</param>
		/// <returns></returns>
		public static Bitmap ChangeImageBrightness(Image originImage, float brightnessLevel)
		{
			// Identity colour matrix. Row 4 is the translation row, so the values set below add
			// brightnessLevel to red, green and blue, and alpha stays as is.
			float[][] colorMatrixArray ={ new float[]{1, 0, 0, 0, 0},
										  new float[]{0, 1, 0, 0, 0},
                                          new float[]{0, 0, 1, 0, 0},
                                          new float[]{0, 0, 0, 1, 0},
                                          new float[]{0, 0, 0, 0, 1}};

			// Channels are scaled 0 to 1, and GDI+ clamps the result. A level of 0.2 adds about 51
			// to each 0–255 channel, and 0 leaves colours unchanged.
			colorMatrixArray[4][0] = brightnessLevel;
			colorMatrixArray[4][1] = brightnessLevel;
			colorMatrixArray[4][2] = brightnessLevel;

			ColorMatrix colorMatrix = new ColorMatrix(colorMatrixArray);
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(colorMatrix);

			Bitmap destinationImage = new Bitmap(originImage, originImage.Width, originImage.Height);
			System.Drawing.Graphics imageReworker = System.Drawing.Graphics.FromImage(destinationImage);
			imageReworker.InterpolationMode = InterpolationMode.HighQualityBicubic;
			imageReworker.PixelOffsetMode = PixelOffsetMode.HighQuality;
			imageReworker.SmoothingMode = SmoothingMode.AntiAlias;
			imageReworker.DrawImage(originImage, new Rectangle(0, 0, originImage.Width, originImage.Height), 0, 0, originImage.Width, originImage.Height, GraphicsUnit.Pixel, ia);
			imageReworker.Dispose();

			return destinationImage;
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="x">x-Position of the text</param>
		/// <param name="y">y-Position of the text</param>
		/// <param name="textAlignment">Alignment of the text (like in word processors)</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <returns>The picture with the print on it</returns>
		private static Bitmap CreateNewTextPicture(Image originImage, string text, float x, float y
			, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode)
		{
			// The default hint draws text without antialiasing.
			return CreateNewTextPicture(originImage, text, x, y, textAlignment, font, brush, smoothingMode, System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="x">x-Position of the text</param>
		/// <param name="y">y-Position of the text</param>
		/// <param name="textAlignment">Alignment of the text (like in word processors)</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <param name="textRenderingHint">TextRenderingHint</param>
		/// <returns>The picture with the print on it</returns>
		private static Bitmap CreateNewTextPicture(Image originImage, string text, float x, float y
			, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode
			, System.Drawing.Text.TextRenderingHint textRenderingHint)
		{
			// Draws onto the passed image itself and returns that same instance, not a copy. The
			// cast throws InvalidCastException when the image is not a Bitmap.
			Bitmap destinationImage = (Bitmap)originImage;
			System.Drawing.Graphics printer = System.Drawing.Graphics.FromImage(destinationImage);
			printer.SmoothingMode = smoothingMode;
			printer.TextRenderingHint = textRenderingHint;

			SizeF textSize = printer.MeasureString(text, font);

			// These values stay only if the alignment has no case below, in which case the text
			// lands at (-1, -1).
			float xActual = -1;
			float yActual = -1;

			switch (textAlignment)
			{
				case TextAlignment.ByPosition:
					xActual = x;
					yActual = y;
					break;
				case TextAlignment.TopLeft:
					xActual = 0;
					yActual = 0;
					break;
				case TextAlignment.TopCenter:
					// Offsets turn negative when the text is wider or taller than the image, so
					// the text overflows on both sides equally.
					xActual = (originImage.Width - textSize.Width) / 2;
					yActual = 0;
					break;
				case TextAlignment.TopRight:
					xActual = (originImage.Width - textSize.Width);
					yActual = 0;
					break;
				case TextAlignment.MiddleLeft:
					xActual = 0;
					yActual = (originImage.Height - textSize.Height) / 2;
					break;
				case TextAlignment.MiddleCenter:
					xActual = (originImage.Width - textSize.Width) / 2;
					yActual = (originImage.Height - textSize.Height) / 2;
					break;
				case TextAlignment.MiddleRight:
					xActual = (originImage.Width - textSize.Width);
					yActual = (originImage.Height - textSize.Height) / 2;
					break;
				case TextAlignment.BottomLeft:
					xActual = 0;
					yActual = (originImage.Height - textSize.Height);
					break;
				case TextAlignment.BottomCenter:
					xActual = (originImage.Width - textSize.Width) / 2;
					yActual = (originImage.Height - textSize.Height);
					break;
				case TextAlignment.BottomRight:
					xActual = (originImage.Width - textSize.Width);
					yActual = (originImage.Height - textSize.Height);
					break;
				default:
					break;
			}
			printer.DrawString(text, font, brush, xActual, yActual);

			printer.Dispose();

			return destinationImage;
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textAlignment">Alignment of the text (like in word processors)</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush)
		{
			// The -1 coordinates are ignored unless ByPosition is passed, in which case the text
			// is drawn at (-1, -1).
			return CreateNewTextPicture(originImage, text, -1, -1, textAlignment, font, brush, SmoothingMode.HighQuality);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textPosX">x-Position of the text</param>
		/// <param name="textPosY">y-Position of the text</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush)
		{
			return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, SmoothingMode.HighQuality);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textAlignment">Alignment of the text (like in word processors)</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode)
		{
			return CreateNewTextPicture(originImage, text, -1, -1, textAlignment, font, brush, smoothingMode);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textAlignment">Alignment of the text (like in word processors)</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <param name="textRenderingHint">TextRenderingHint</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode, System.Drawing.Text.TextRenderingHint textRenderingHint)
		{
			return CreateNewTextPicture(originImage, text, -1, -1, textAlignment, font, brush, smoothingMode, textRenderingHint);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textPosX">x-Position of the text</param>
		/// <param name="textPosY">y-Position of the text</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush, SmoothingMode smoothingMode)
		{
			return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, smoothingMode);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		/// <param name="originImage">Image on which to print the text</param>
		/// <param name="text">Text to print</param>
		/// <param name="textPosX">x-Position of the text</param>
		/// <param name="textPosY">y-Position of the text</param>
		/// <param name="font">Font to print</param>
		/// <param name="brush">Brush which is responsible for the color of the text</param>
		/// <param name="smoothingMode">SmoothingMode</param>
		/// <param name="textRenderingHint">TextRenderingHint</param>
		/// <returns>The picture with the print on it</returns>
		public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush, SmoothingMode smoothingMode, System.Drawing.Text.TextRenderingHint textRenderingHint)
		{
			return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, smoothingMode, textRenderingHint);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		private static Bitmap CreateNewRotatedTextImage(Image originImage, string text, float x, float y,
			Font font, Brush brush, TextRotation rotation, SmoothingMode smoothingMode)
		{
			// Works in place like CreateNewTextPicture, with the same Bitmap cast requirement.
			var destinationImage = (Bitmap)originImage;
			System.Drawing.Graphics printer = System.Drawing.Graphics.FromImage(destinationImage);
			printer.SmoothingMode = smoothingMode;

			SizeF stringSize = printer.MeasureString(text, font, 0, StringFormat.GenericDefault);
			var rectF = new RectangleF(x, y, stringSize.Width, stringSize.Height);
			var rotationCenter = new PointF();
			float degree = 0;
			float tempOffset = 0;

			// The pivots are chosen so that the rotated text box always has its top-left at (x,
			// y). A W by h box becomes h by W at 90 and 270 degrees, and stays W by h at 180. An
			// unknown rotation keeps degree 0, so no turn is applied.
			switch (rotation)
			{
				case TextRotation.Rotation90:
					degree = 90f;
					// The pivot sits h/2 from the corner. After a 90 degree turn, the text's
					// lower-left corner moves onto (x, y).
					tempOffset = rectF.Height / 2;
					rotationCenter.X = rectF.X + tempOffset;
					rotationCenter.Y = rectF.Y + tempOffset;
					break;
				case TextRotation.Rotation180:
					degree = 180f;
					rotationCenter.X = rectF.X + rectF.Width / 2;
					rotationCenter.Y = rectF.Y + rectF.Height / 2;
					break;
				case TextRotation.Rotation270:
					degree = 270f;
					// The pivot sits W/2 from the corner. After a 270 degree turn, the text's
					// upper-right corner moves onto (x, y).
					tempOffset = rectF.Width / 2;
					rotationCenter.X = rectF.X + tempOffset;
					rotationCenter.Y = rectF.Y + tempOffset;
					break;
				default:
					break;
			}

			var rotationMatrix = new Matrix();
			rotationMatrix.RotateAt(degree, rotationCenter);

			var transfBefore = printer.Transform;
			printer.Transform = rotationMatrix;

			// Drawn at the unrotated position; the transform moves it into place.
			printer.DrawString(text, font, brush, x, y);

			printer.Transform = transfBefore;

			printer.Dispose();

			return destinationImage;
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		public static Bitmap CreateRotatedTextImage(Image originImage, string text, float x, float y, Font font, Brush brush, TextRotation rotation)
		{
			return CreateNewRotatedTextImage(originImage, text, x, y, font, brush, rotation, SmoothingMode.HighQuality);
		}

		/// <summary>
		/// This method creates a new cool image with the text.
		/// </summary>
		public static Bitmap CreateRotatedTextImage(Image originImage, string text, float x, float y, Font font, Brush brush, TextRotation rotation, SmoothingMode smoothingMode)
		{
			return CreateNewRotatedTextImage(originImage, text, x, y, font, brush, rotation, smoothingMode);
		}

		/// <summary>
		/// combines two images
		/// </summary>
		/// <param name="backImage">back image (background)</param>
		/// <param name="foreImage">fore image (forground which will be drawn over the back image)</param>
		/// <param name="posX">the x-position of the new image</param>
		/// <param name="posY">the y-position of the new image</param>
		/// <returns></returns>
		public static Bitmap CombineImages(Image backImage, Image foreImage, int posX, int posY)
		{
			// Draws onto a copy, so backImage is untouched and the result has its size.
			var image = new Bitmap(backImage);
			// Only positive resolutions are copied.
			if (backImage.HorizontalResolution > 0 && backImage.VerticalResolution > 0)
				image.SetResolution(backImage.HorizontalResolution, backImage.VerticalResolution);
			System.Drawing.Graphics gDest = System.Drawing.Graphics.FromImage(image);
			gDest.SmoothingMode = SmoothingMode.HighQuality;
			// DrawImage at a point sizes the fore image by the resolutions involved. Its pixel
			// size changes when its resolution differs from the back image's.
			gDest.DrawImage(foreImage, posX, posY);
			gDest.Dispose();

			return image;
		}

		#region Image Info functions

		/// <summary>
		/// These values equal the colour-space bits of ImageFlags, so they can be tested directly
		/// against Image.Flags.
		/// </summary>
		public enum JpegEncoding : int
		{
			RGB = 0x10,     // 16 dec
			CMYK = 0x20,    // 32 dec
			Gray = 0x40,    // 64 dec
			YCBCR = 0x80,   // 128 dec
			YCCK = 0x100    // 256 dec
		}

		public static bool HasEncoding(Image image, JpegEncoding encoding)
		{
			// True only when every bit of the given value is set; each value here is a single bit.
			return ((image.Flags & (int)encoding) == (int)encoding);
		}

		public static bool IsRGB(Image image)
		{
			return HasEncoding(image, JpegEncoding.RGB);
		}

		public static bool IsCMYK(Image image)
		{
			// Works from the names of the set ImageFlags. ColorSpaceCmyk is the only flag name
			// containing "cmyk".
			var imageFlags = (ImageFlags)image.Flags;
			return imageFlags.ToString().ToLower().IndexOf("cmyk") != -1;
		}

		public static bool IsGray(Image image)
		{
			return HasEncoding(image, JpegEncoding.Gray);
		}

		public static bool IsYCBCR(Image image)
		{
			return HasEncoding(image, JpegEncoding.YCBCR);
		}

		public static bool IsYCCK(Image image)
		{
			return HasEncoding(image, JpegEncoding.YCCK);
		}

		public static String GetImageFormatString(Image image)
		{
			StringBuilder bldr = new StringBuilder();
			// Enum.GetValues returns ascending values, so names come out as RGB, CMYK, Gray,
			// YCBCR, YCCK. The result is empty when no bit is set.
			foreach (JpegEncoding encoding in Enum.GetValues(typeof(JpegEncoding)))
			{
				if (HasEncoding(image, encoding))
				{
					if (bldr.Length > 0)
                        bldr.Append(", ");
					bldr.Append(encoding.ToString());
				}
			}
			return bldr.ToString();
		}
		#endregion

		#region ULD specific methods

		public enum TextAlignment
		{
			ByPosition,
			TopLeft,
			TopCenter,
			TopRight,
			MiddleLeft,
			MiddleCenter,
			MiddleRight,
			BottomLeft,
			BottomCenter,
			BottomRight,
		}

		public enum TextRotation
		{
			Rotation90,
			Rotation180,
			Rotation270,
		}

		/// <summary>
		/// Determines whether the image of the byteArray of a valid image is ULD compliant.
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static bool IsUldCompliant(byte[] bytes)
		{
			return IsUldCompliant(ByteToImage(bytes));
		}

		/// <summary>
		/// Determines whether the image of the filename is ULD compliant.
		/// </summary>
		public static bool IsUldCompliant(string fileName)
		{
			return IsUldCompliant(FileToImage(fileName));
		}

		/// <summary>
		/// Determines whether the image is ULD compliant.
		/// </summary>
		public static bool IsUldCompliant(Image image)
		{
			// Any CMYK or YCCK colour space, or a source decoded from PNG, fails. The checks
			// short-circuit in this order.
			bool isCompliant = true;
			isCompliant = isCompliant && !IsCMYK(image);
			isCompliant = isCompliant && !IsYCCK(image);
			isCompliant = isCompliant && !image.RawFormat.Equals(ImageFormat.Png);

			return isCompliant;
		}

		/// <summary>
		/// Creates an image, that is ULD compliant, based on an image.
		/// </summary>
		public static Image CreateCompliantImage(Image image)
		{
			// Caps the longer side at 512 and keeps the ratio; images at or under 512 on both
			// sides keep factor 1. Example: 2048x1024 gives factor 0.25, so 512x256.
			double newWidth = image.Width;
			double newHeight = image.Height;
			double factor = 1;
			if (newHeight > 512 || newWidth > 512)
			{
				if (newWidth >= newHeight)
				{
					factor = 512 / newWidth;
				}
				else
				{
					factor = 512 / newHeight;
				}
			}
			// The int casts truncate. Example: 1000x333 gives factor 0.512 and 512x170.
			var newImage = new Bitmap(ScaleImage(image, (int)(newWidth * factor), (int)(newHeight * factor)));
			return newImage;
		}

		/// <summary>
		/// Creates an image, that is ULD compliant, based on a filename.
		/// </summary>
		public static Image CreateCompliantImage(string fileName)
		{
			return CreateCompliantImage(FileToImage(fileName));
		}

		/// <summary>
		/// Creates an array, that is ULD compliant, based on an image.
		/// </summary>
		public static byte[] CreateCompliantByteArray(Image image)
		{
			// Always BMP-encoded, whatever the source format was.
			return ImageToByte(CreateCompliantImage(image), ImageFormat.Bmp);
		}

		/// <summary>
		/// Creates an array, that is ULD compliant, based on a filename.
		/// </summary>
		public static byte[] CreateCompliantByteArray(string fileName)
		{
			return ImageToByte(CreateCompliantImage(fileName), ImageFormat.Bmp);
		}

		#endregion


	}
}
