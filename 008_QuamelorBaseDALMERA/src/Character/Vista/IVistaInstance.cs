using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character.Vista
{
	/// <summary>
	/// A place to look at a project from: where the camera stands, what it looks at, and the info
	/// it is shown with.
	/// </summary>
	public interface IVistaInstance
	{
		Transform GetCameraLocation();
		Transform GetLookTarget();
		InfoData GetInfo();
	}
}
