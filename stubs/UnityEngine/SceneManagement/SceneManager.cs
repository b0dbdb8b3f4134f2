// Stand-in for the Unity engine's SceneManager (stubs/UnityEngine): there is one scene, which the
// host builds; loading a scene asks the host to build it anew.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Set by the host: builds the scene of that index anew.</summary>
		public static Action<int> SceneLoader;

		public static void LoadScene(int sceneBuildIndex)
		{
			Debug.Log("SceneManager.LoadScene(" + sceneBuildIndex + ")");
			SceneLoader?.Invoke(sceneBuildIndex);
		}
	}
}
