/*
 * Shows one page of materials as a three-column grid of image buttons, then a row of colour
 * swatches and an all-colours button, in the browser's shared list panel. Two maps record what
 * each button stands for: a material id or a colour id. Material thumbnails start as placeholders,
 * and one coroutine per button fills them in as its download finishes. Clicking a material asks
 * the browser to apply it. Clicking a swatch asks the browser to reload the materials filtered by
 * that colour.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    public class Materials_UI : BaseListUI
    {
        //Store Buttons
        private IdDictionary<ButtonId, Id<GeometryId>> MaterialButtons = new IdDictionary<ButtonId, Id<GeometryId>>();
        /// <summary>
        /// Maps button ids to colour ids. The all-colours button is stored with -1, the same value
        /// ResetUrlVariables uses for color_id.
        /// </summary>
        private IdDictionary<ButtonId, int> ColorButtons = new IdDictionary<ButtonId, int>();

        private void OnSelectColor(Id<ButtonId> id)
        {
            int SelectedColor = ColorButtons.GetId(id);
            WebMaterialBrowser_UI.Instance.SelectColor(SelectedColor);
        }

        private void OnClickMaterial(Id<ButtonId> id)
        {
            // The browser downloads the medium-size material, shows its details and hands it to
            // the apply callback.
            StartCoroutine(WebMaterialBrowser_UI.Instance.ApplyMaterial(MaterialButtons.GetId(id)));
        }


        private IEnumerator AddImageToButton(ListButton thisButton)
        {
            // StartCoroutine runs a coroutine synchronously up to its first yield. This lookup
            // therefore happens right after the button is recorded and before any later clear.
            Id<GeometryId> MaterialId = MaterialButtons[thisButton.GetId()];
            Texture outTexture = null;
            // Only the small texture is needed for the thumbnail, so no material callback is
            // passed.
            yield return MtexDownloadFunctions.Instance.CreateMaterial((int)MaterialId, null, (Texture x) => { outTexture = x; }, "small");
            //Fixes issue when exiting while this coroutine is running
            try
            {
                thisButton.GetComponent<ListDisplay>().SetTexture((Texture2D)outTexture);
            }
            catch
            {
                Debug.Log("Quamelor.WebAssetDALMERA.WebMaterial_UI:UI_Materials:AddImageToButton: Probably to fast..");
            }
        }

        protected void ShowScreen_Materials(List<MtexColor> colors, List<MtexMaterialBasic> materials, int totalEntries, int currentPage, int entriesPerPage)
        {
            ListPanel.ClearPanel();
            // Both maps are emptied before new buttons are added, because their entries refer to
            // buttons of the previous page.
            MaterialButtons.Clear();
            ColorButtons.Clear();

            ListPanel.ShowPanel("Material", "");

            ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddText("powered by mtextur | quamelor \n", 0, 0, null);
            ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddDivider();
            DisplayMaterialGrid(materials, totalEntries, currentPage, entriesPerPage);

            ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddSpacer();
            ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddDivider();
            DisplayColorList(colors);

            // Forward closes the browser, and back returns to the previous screen in the browser's
            // history.
            ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddNavigation(DialogNavigationType.ForwardBack, Close, WebMaterialBrowser_UI.Instance.DisplayPreviousScreen, true, Navigation.Mode.Automatic);
            ListPanel.SetCloseCallback(Close);
            StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.MainArea)).RefreshLayoutGroup());
        }

        protected void DisplayMaterialGrid(List<MtexMaterialBasic> materials, int totalEntries, int currentPage, int entriesPerPage)
        {
            ((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.MainArea)).StartGrid(3, TextAnchor.MiddleCenter, 120);

            Texture2D Tex = null;
            foreach (MtexMaterialBasic thisMaterial in materials)
            {
                // Tex is still null here, so each button starts with its placeholder until
                // AddImageToButton sets the texture.
                ListButton thisButton = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddImageButton_ToGrid(thisMaterial.Name, Tex, "\uF03E", null, new ClickButton(OnClickMaterial));
                MaterialButtons.Add(thisButton.GetId(), thisMaterial.Id);
                // Started after the Add above, because the coroutine looks this button up in
                // MaterialButtons.
                StartCoroutine(AddImageToButton(thisButton));
            }

            //Pagination
            int numberOfPages = (int)System.Math.Ceiling((double)totalEntries / entriesPerPage);
            // Uses the same rounding as for manufacturers: 25 entries at 12 per page give 3 pages.
            // MaterialsPageChanger turns the zero-based index back into a one-based page.
            var newPagination = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddPagination(currentPage - 1, numberOfPages, WebMaterialBrowser_UI.Instance.MaterialsPageChanger);
        }

        protected void DisplayColorList(List<MtexColor> colors)
        {
            ((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.MainArea)).StartGrid(colors.Count, TextAnchor.MiddleCenter, 60);

            // All swatches share one grid row whose column count equals the number of colours.
            foreach (MtexColor thisColor in colors)
            {
                Texture2D Tex = null;
                // The swatch texture is returned directly from the hex value rather than through a
                // coroutine, unlike the material thumbnails.
                Tex = MtexDownloadFunctions.Instance.GetColorTexture(thisColor.Hex);

                var thisButton = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddImageButton_ToGrid("", Tex, "\uF03E", null, new ClickButton(OnSelectColor));
                ColorButtons.Add(thisButton.GetId(), thisColor.Id);
            }

            // Added with AddButton, outside the swatch grid. It shares OnSelectColor with the
            // swatches and is told apart only by its -1 entry.
            var AllColorsButton = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddButton("\uF053", "Alle Farben", null, new ClickButton(OnSelectColor), 0, 19);
            ColorButtons.Add(AllColorsButton.GetId(), -1);
        }

        public void Open(List<MtexColor> colors, List<MtexMaterialBasic> materials, int totalEntries, int currentPage, int entriesPerPage)
        {
            ListPanel = WebMaterialBrowser_UI.Instance.ListPanel;
            ShowScreen_Materials(colors, materials, totalEntries, currentPage, entriesPerPage);
        }

        public void Close()
        {
            WebMaterialBrowser_UI.Instance.Close(true);
        }
    }
}
