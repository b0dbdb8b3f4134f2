// Stand-in for ZXing's Unity binding (stubs/ZXingUnity): decoding a frame of Color32 pixels, as
// the Unity build reads a WebCamTexture, through the ZXing.Net package.
using UnityEngine;

namespace ZXing
{
	public static class Color32Decoding
	{
		public static Result Decode(this IBarcodeReader reader, Color32[] rawColor32, int width, int height)
		{
			if (rawColor32 == null || rawColor32.Length < width * height || width <= 0 || height <= 0)
			{
				return null;
			}
			byte[] rgba = new byte[width * height * 4];
			for (int i = 0; i < width * height; i++)
			{
				rgba[i * 4] = rawColor32[i].r;
				rgba[i * 4 + 1] = rawColor32[i].g;
				rgba[i * 4 + 2] = rawColor32[i].b;
				rgba[i * 4 + 3] = rawColor32[i].a;
			}
			return reader.Decode(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
		}
	}
}
