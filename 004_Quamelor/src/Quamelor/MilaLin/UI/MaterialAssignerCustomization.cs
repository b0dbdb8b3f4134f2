/*
 * Hands its inspector-assigned highlight material to the MaterialAssigner_UI singleton in Awake,
 * so that singleton must exist by then.
 */
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;

namespace Quamelor.MilaLin.UI
{
    public class MaterialAssignerCustomization : MonoBehaviour
    {
        #region Resources
        [Header("Resources")]
        public Material HighlightMaterial;
        #endregion

        #region Initialization

        protected void Awake()
        {
            MaterialAssigner_UI.Instance.HighlightMaterial = HighlightMaterial;
        }
        #endregion
    }
}
