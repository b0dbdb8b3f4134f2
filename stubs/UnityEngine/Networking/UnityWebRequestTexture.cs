// Stand-in for the Unity engine's UnityWebRequestTexture (stubs/UnityEngine): a GET whose download
// handler makes a Texture2D of the answer.
namespace UnityEngine.Networking
{
	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri)
		{
			return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
		}

		public static UnityWebRequest GetTexture(string uri, bool nonReadable)
		{
			return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
		}
	}
}
