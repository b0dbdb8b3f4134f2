// Stand-in for the Unity engine's WebCamTexture (stubs/UnityEngine): the webcam is a device given
// by the setting UNITY_WEBCAM_IMAGE, the path of an image file (PNG, JPEG, BMP...). With it there is
// one camera, and a playing texture shows that image as its frames, at the image's size, decoded
// through StbImageSharp; without it there are no devices and a texture plays blank frames of the
// requested size.
using System;
using System.IO;

namespace UnityEngine
{
	public class WebCamTexture : Texture
	{
		/// <summary>The setting that names the image file the camera sees.</summary>
		public const string Setting = "UNITY_WEBCAM_IMAGE";

		Color32[] Frame = new Color32[0];

		public static WebCamDevice[] devices
		{
			get
			{
				string image = GetImagePath();
				if (image == null)
				{
					return new WebCamDevice[0];
				}
				return new[] { new WebCamDevice { name = Path.GetFileName(image) } };
			}
		}

		static string GetImagePath()
		{
			string image = Environment.GetEnvironmentVariable(Setting);
			return string.IsNullOrWhiteSpace(image) || !File.Exists(image) ? null : image;
		}

		public int requestedWidth { get; set; } = 640;
		public int requestedHeight { get; set; } = 480;
		public bool isPlaying { get; private set; }

		/// <summary>Takes the camera's picture: the image file's pixels, else a blank frame.</summary>
		public void Play()
		{
			Width = requestedWidth;
			Height = requestedHeight;
			Frame = new Color32[Math.Max(0, Width * Height)];
			string image = GetImagePath();
			if (image != null)
			{
				try
				{
					ReadFrame(File.ReadAllBytes(image));
				}
				catch (Exception e)
				{
					Debug.LogError("WebCamTexture: " + image + " is no image: " + e.Message);
				}
			}
			isPlaying = true;
		}

		/// <summary>The rows bottom up, as the engine gives a texture's pixels.</summary>
		void ReadFrame(byte[] file)
		{
			StbImageSharp.ImageResult result = StbImageSharp.ImageResult.FromMemory(file, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Width = result.Width;
			Height = result.Height;
			Frame = new Color32[Width * Height];
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					int i = ((Height - 1 - y) * Width + x) * 4;
					Frame[y * Width + x] = new Color32(result.Data[i], result.Data[i + 1], result.Data[i + 2], result.Data[i + 3]);
				}
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])Frame.Clone();
		}
	}

	public struct WebCamDevice
	{
		public string name { get; set; }
		public bool isFrontFacing { get; set; }
	}
}
