/*
 * A list button for one material that forwards its three clicks, together with that material, to
 * the owning MaterialAssigner_UI.
 */
using Quamelor.BaseDALMERA.Data.Materials;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class MaterialAssigner_Button : MonoBehaviour
    {
        #region Connections

        public Button Material_Button;
        public Button Select_Button;
        public Button Favor_Button;

        protected MaterialAssigner_UI ParentUi;
        protected IdMaterial Material;

        #endregion

        /// <summary>
        /// Each call adds another set of listeners without removing the earlier ones, so after two
        /// calls a single click reaches ParentUi twice.
        /// </summary>
        public void SetUp(MaterialAssigner_UI parentUi, IdMaterial material)
        {
            ParentUi = parentUi;
            Material = material;

            Material_Button.onClick.AddListener(OnClickMaterial);
            Select_Button.onClick.AddListener(OnClickSelect);
            Favor_Button.onClick.AddListener(OnClickFavor);
        }

        protected void OnClickMaterial()
        {
            ParentUi.OnClickMaterial(Material);
        }

        protected void OnClickSelect()
        {
            ParentUi.OnClickSelectMaterial(Material);
        }

        protected void OnClickFavor()
        {
            ParentUi.OnClickFavorMaterial(Material);
        }

    }
}
