using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// The materials every project can use.
	/// </summary>
	public class GlobalMaterials : MonoBehaviour
	{
		private static GlobalMaterials _inst;

		public static GlobalMaterials Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<GlobalMaterials>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( GlobalMaterials ).ToString() ).AddComponent<GlobalMaterials>();
				}
				return _inst;
			}
		}

		public MaterialLibraryCollection Materials = new MaterialLibraryCollection();
	}
}
