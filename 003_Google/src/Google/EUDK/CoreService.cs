using System;
using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// Raises OnLateUpdate once a frame, from the LateUpdate of one hidden object that Setup makes
	/// and Cleanup destroys, for parts of the EUDK that are no components of their own.
	/// </summary>
	internal class CoreService : MonoBehaviour
	{
		private static CoreService _instance;

		internal static event Action OnLateUpdate;

		internal static void Setup()
		{
			if (_instance != null)
			{
				return;
			}
			GameObject coreGameObject = new GameObject("EUDK CoreService");
			coreGameObject.hideFlags = HideFlags.HideAndDontSave;
			_instance = coreGameObject.AddComponent<CoreService>();
		}

		internal static void Cleanup()
		{
			if (_instance != null)
			{
				Destroy(_instance.gameObject);
			}
			_instance = null;
		}

		private void LateUpdate()
		{
			if (OnLateUpdate != null)
			{
				OnLateUpdate();
			}
		}
	}
}
