// Stand-in for the Unity engine's WebCamTexture (stubs/UnityEngine): this machine has no camera, so
// there are no devices and a texture plays blank frames of the requested size.
namespace UnityEngine
{
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[0]; }
		}

		public int requestedWidth { get; set; } = 640;
		public int requestedHeight { get; set; } = 480;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			Width = requestedWidth;
			Height = requestedHeight;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public Color32[] GetPixels32()
		{
			return new Color32[width * height];
		}
	}

	public struct WebCamDevice
	{
		public string name { get; set; }
		public bool isFrontFacing { get; set; }
	}
}
