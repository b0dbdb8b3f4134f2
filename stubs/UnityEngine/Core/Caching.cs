// Stand-in for the Unity engine's Caching (stubs/UnityEngine): the asset bundle cache, a folder
// under the data root.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		public static string CachePath
		{
			get { return Path.Combine(Application.DataRoot, "UnityCache"); }
		}

		public static bool ClearCache()
		{
			if (Directory.Exists(CachePath))
			{
				Directory.Delete(CachePath, true);
			}
			return true;
		}
	}
}
