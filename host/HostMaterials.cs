// The host (host/): the material tab's part of the scene, as the editor would have laid it out: the
// material assigner that the tab opens, with the highlight of the chosen slots and the prefab of its
// material buttons. It adds no logic of the program's own.
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn.Host
{
	public static partial class Host
	{
		//  MATERIALS

		/// <summary>
		/// The material assigner: the materials that highlight the chosen slots, and its material
		/// button (the material itself, the button that selects its slots and the favourite).
		/// </summary>
		static void BuildMaterials()
		{
			Add<MaterialAssigner_UI>("MaterialAssigner_UI", null, ui =>
			{
				ui.HighlightMaterial = NewMaterial("Highlight");
				ui.InvisibleMaterial = NewMaterial("Invisible");

				GameObject prefab = Prefab("MaterialAssigner_Button");
				Button material = prefab.AddComponent<Button>();
				prefab.AddComponent<ListButton>();
				MaterialAssigner_Button button = prefab.AddComponent<MaterialAssigner_Button>();
				button.Material_Button = material;
				button.Select_Button = Child(prefab.transform, "Select").AddComponent<Button>();
				button.Favor_Button = Child(prefab.transform, "Favor").AddComponent<Button>();
				ui.MaterialAssigner_Button_Prefab = Own(ui, ui.MaterialAssigner_Button_Prefab, prefab);
			});
		}
	}
}
