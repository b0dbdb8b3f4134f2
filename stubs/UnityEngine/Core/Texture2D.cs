// Stand-in for the Unity engine's Texture2D (stubs/UnityEngine): keeps its pixels in memory; no
// rendering. LoadImage takes the size from the PNG or JPEG header and keeps the bytes.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] Pixels;
		byte[] Encoded;

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			Width = width;
			Height = height;
			Pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
			format = textureFormat;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
		{
		}

		public static Texture2D whiteTexture
		{
			get
			{
				Texture2D white = new Texture2D(4, 4);
				for (int i = 0; i < white.Pixels.Length; i++)
				{
					white.Pixels[i] = Color.white;
				}
				return white;
			}
		}

		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (!ImageHeader.TryReadSize(data, out int w, out int h))
			{
				return false;
			}
			Width = w;
			Height = h;
			Pixels = new Color[w * h];
			Encoded = data;
			return true;
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, Width - 1);
			y = Mathf.Clamp(y, 0, Height - 1);
			return Pixels[y * Width + x];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			return GetPixel((int)(u * Width), (int)(v * Height));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < Width && y < Height)
			{
				Pixels[y * Width + x] = color;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[Pixels.Length];
			for (int i = 0; i < Pixels.Length; i++)
			{
				result[i] = Pixels[i];
			}
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < Math.Min(colors.Length, Pixels.Length); i++)
			{
				Pixels[i] = colors[i];
			}
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
		{
		}

		public bool Resize(int width, int height)
		{
			Width = width;
			Height = height;
			Pixels = new Color[width * height];
			return true;
		}

		/// <summary>The bytes this texture was loaded from, when it was loaded from a file.</summary>
		internal byte[] GetEncoded()
		{
			return Encoded;
		}

		/// <summary>Raw bytes in a graphics card's format: there is no card, so they are not kept.</summary>
		public void LoadRawTextureData(byte[] data)
		{
		}

		/// <summary>Reads the screen into the texture: nothing is rendered, so the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
		}

		/// <summary>The pixels as a JPEG file (rows top down, as in the file), through StbImageWriteSharp.</summary>
		public byte[] EncodeToJPG(int quality = 75)
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(GetFileRows(), Width, Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
				return stream.ToArray();
			}
		}

		/// <summary>The pixels as a PNG file (rows top down, as in the file), through StbImageWriteSharp.</summary>
		public byte[] EncodeToPNG()
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(GetFileRows(), Width, Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		/// <summary>The pixels as RGBA bytes, rows top down as an image file holds them.</summary>
		byte[] GetFileRows()
		{
			byte[] rgba = new byte[Width * Height * 4];
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					Color32 c = Pixels[y * Width + x];
					int i = ((Height - 1 - y) * Width + x) * 4;
					rgba[i] = c.r;
					rgba[i + 1] = c.g;
					rgba[i + 2] = c.b;
					rgba[i + 3] = c.a;
				}
			}
			return rgba;
		}
	}

	internal static class ImageHeader
	{
		internal static bool TryReadSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 24)
			{
				return false;
			}
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return width > 0 && height > 0;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF)
					{
						i++;
						continue;
					}
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return width > 0 && height > 0;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}
}
