using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
	/// <summary>
	/// Gives the transform a controller's content is placed under, in world space.
	/// </summary>
	public interface IControllerTransformer
	{
		Transform GetWorldTransform();
	}
}
