/*
 * Scene singleton that holds the server choice, app passwords and debug flags read by Core.
 * Instance finds an existing component or creates one, and ExecuteInEditMode makes it run in the
 * editor as well.
 */
using UnityEngine;
using UnityEngine.Networking;

using Prirevo.DataUtil;

namespace Prirevo
{
    [ExecuteInEditMode]
    public class SurfacesPlugin : MonoBehaviour 
	{
		[Header("Attributes")]
		public string AppPasswordTest = "a";
		public string AppPasswordProduction = "";

		public bool UseTestServer = true;

		internal string AppPasswordProductionInternal = "";

		public bool DebuggingEnabled = false;
		public bool DebugOnlyErrors = true;

#region Instance
	private static SurfacesPlugin _inst;

		public static SurfacesPlugin Instance 
		{
			get 
			{
				// Unity's bool test also fails for destroyed objects, so a destroyed instance is
				// looked up or created again.
				if(!_inst) 
				{
					_inst = FindObjectOfType<SurfacesPlugin> ();
				}
				if(!_inst) 
				{
					_inst = new GameObject (typeof(SurfacesPlugin).ToString ()).AddComponent<SurfacesPlugin>();
				}
				return _inst;
			}
		}

		/// <summary>
		/// Checks only the cached field and, unlike Instance, never creates an object.
		/// </summary>
		public static bool GetHasInstance()
        {
			return _inst != null;
        }

#endregion

#region Server

		public static bool GetUseTestServer()
        {
			return Instance.UseTestServer;
        }

		/// <summary>
		/// In production mode a password set through SetAppPasswordProduction takes priority over
		/// the inspector field, and test mode always uses AppPasswordTest.
		/// </summary>
		public static string GetPassword()
        {
			if (!Instance.UseTestServer)
			{
				if (Instance.AppPasswordProductionInternal != "")
				{
					return Instance.AppPasswordProductionInternal;
				}
				return Instance.AppPasswordProduction;
			}
			return Instance.AppPasswordTest;
		}

#endregion

#region Handling-Functions
		public static void RefreshStorageLink<T>(ref T worldReference) where T : Component
		{
			if (worldReference == null)
			{
				worldReference = FindObjectOfType<T>();

				if (worldReference == null)
				{
					GameObject go = new GameObject($"Storage_{typeof(T).Name}");
					worldReference = go.AddComponent<T>();
				}
			}
		}
		public static void SetAppPasswordTest(string password)
        {
			Instance.AppPasswordTest = password;
        }
		public static void SetAppPasswordProduction(string password)
        {
			Instance.AppPasswordProductionInternal = password;
        }
		#endregion
	}
}
