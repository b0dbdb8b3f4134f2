using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Chooses the material slots that the connected assigner paints.
	/// </summary>
	public class MaterialSelector : MonoBehaviour
	{
		protected MaterialAssigner Assigner;

		public void Connect( MaterialAssigner assigner )
		{
			Assigner = assigner;
		}
	}
}
