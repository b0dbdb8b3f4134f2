using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character.Vista
{
	/// <summary>
	/// A vista: a place the viewer can stand at, what it looks at, and its info.
	/// </summary>
	public interface IVistaInstance
	{
		InfoData GetInfo();

		Transform GetCameraLocation();

		Transform GetLookTarget();
	}
}
