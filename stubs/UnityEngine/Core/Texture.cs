// Stand-in for the Unity engine's textures (stubs/UnityEngine): no rendering; a texture knows its
// size, and LoadImage reads the size from PNG and JPEG headers.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int Width = 1;
		internal int Height = 1;

		public virtual int width
		{
			get { return Width; }
			set { Width = value; }
		}

		public virtual int height
		{
			get { return Height; }
			set { Height = value; }
		}

		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		BGRA32 = 14,
		DXT1Crunched = 28,
		PVRTC_RGB2 = 30,
		PVRTC_RGB4 = 32,
		ETC_RGB4 = 34
	}
}
