using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dial.Graphics.ImageResizing.Resizers;

namespace Dial.Graphics.Example
{
	// Example.exe INPUT OUTPUT WIDTH HEIGHT: fits INPUT into WIDTH x HEIGHT and writes it to OUTPUT as PNG
	static class Program
	{
		static int Main(string[] args)
		{
			// Fewer than four arguments prints usage and exits with 1. A non-numeric WIDTH or
			// HEIGHT makes int.Parse throw.
			if (args.Length < 4)
			{
				Console.Error.WriteLine("usage: Example.exe INPUT OUTPUT WIDTH HEIGHT");
				return 1;
			}

			Image image = Imaging.FileToImage(args[0]);
			var resizer = new FixSizeResizer { TargetSize = new Size(int.Parse(args[2]), int.Parse(args[3])) };
			File.WriteAllBytes(args[1], Imaging.ImageToByte(resizer.GetScaledImage(image), ImageFormat.Png));
			return 0;
		}
	}
}
