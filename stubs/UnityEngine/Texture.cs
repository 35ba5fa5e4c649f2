// Stand-in for the Unity engine: Texture2D (size only, no pixels) and Sprite.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D keeps only a size. Unlike Unity, ReadPixels and Apply do nothing, and EncodeToPNG
	/// always returns the same 1x1 PNG. LoadImage reads width and height from a PNG or JPEG header
	/// without decoding any pixels.
	/// </summary>
	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		// A 1x1 transparent PNG.
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() => (byte[])BlankPng.Clone();

		// Reads the size from a PNG or JPEG header; anything else leaves a 0x0 texture.
		public bool LoadImage(byte[] data)
		{
			width = height = 0;
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16, 4);
				height = BigEndian(data, 20, 4);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BigEndian(data, i + 5, 2);
						width = BigEndian(data, i + 7, 2);
						return true;
					}
					i += 2 + BigEndian(data, i + 2, 2);
				}
			}
			return false;
		}

		static int BigEndian(byte[] d, int at, int n)
		{
			int v = 0;
			for (int k = 0; k < n; k++) v = (v << 8) | d[at + k];
			return v;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
				throw new ArgumentException($"Could not create sprite ({rect.x}, {rect.y}, {rect.width}, {rect.height}) from a {texture.width}x{texture.height} texture.");
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
