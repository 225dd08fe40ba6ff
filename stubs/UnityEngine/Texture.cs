// Stand-in for Unity's Texture and Texture2D: RGBA pixels in memory. There is no renderer, so the
// screen is blank and ReadPixels copies blank pixels; PNGs are encoded with StbImageWriteSharp and
// images decoded with StbImageSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		// 4 bytes (RGBA) a pixel, rows in the order of the image file.
		internal byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// Decodes an image file; null when the bytes are no image.
		internal static Texture2D Decode(byte[] data)
		{
			try
			{
				ImageResult img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				Texture2D t = new Texture2D(img.Width, img.Height);
				t.pixels = img.Data;
				return t;
			}
			catch (Exception)
			{
				return null;
			}
		}

		// Reads the blank screen's pixels of source into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = Math.Min((int)source.width, width - destX), h = Math.Min((int)source.height, height - destY);
			for (int y = Math.Max(0, destY); y < destY + h; y++)
				for (int x = Math.Max(0, destX); x < destX + w; x++)
				{
					int i = (y * width + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream ms = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
	}
}
