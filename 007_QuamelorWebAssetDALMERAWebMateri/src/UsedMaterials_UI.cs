/*
 * Shows one page of materials in use as image buttons in the browser singleton's list panel, each
 * labelled with its geometry id and given a back button and pagination. Each button's id is
 * recorded in MaterialButtons against its geometry id. An AddImageToButton coroutine per button
 * then fetches a "medium" texture and swaps it in for the placeholder. A click looks the geometry
 * id up again and asks the browser to apply that material.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    public class UsedMaterials_UI : MonoBehaviour
    {
        // Dictionary to save which button has which Id
        private readonly IdDictionary<ButtonId, Id<GeometryId>> MaterialButtons =
            new IdDictionary<ButtonId, Id<GeometryId>>();

        // Apply Material from Image Button
        private void ClickOnMaterial(Id<ButtonId> id)
        {
            // The geometry id comes from the button-to-material map that DisplayUsedMaterials
            // filled when it created this button.
            StartCoroutine(WebMaterialBrowser_UI.Instance.ApplyMaterial(MaterialButtons.GetId(id)));
        }

        // Add Image from mtextur to Button
        private IEnumerator AddImageToButton(ListButton thisButton)
        {
            // The lookup runs before the download starts, so the id reflects the screen that
            // created the button.
            var buttonMaterialId = MaterialButtons[thisButton.GetId()];
            Texture outTexture = null;
            // load Material to button
            yield return MtexDownloadFunctions.Instance.CreateMaterial((int) buttonMaterialId, null, delegate(Texture x)
            {
                // The callback only captures the texture, and it is applied once CreateMaterial
                // has finished.
                outTexture = x;
            }, "medium");
            try
            {
                // A missing ListDisplay, a null or non-Texture2D result, or a button destroyed
                // while downloading lands in the catch, which only logs.
                thisButton.GetComponent<ListDisplay>().SetTexture((Texture2D)outTexture);
            }
            catch
            {
                Debug.Log(
                    "Quamelor.WebAssetDALMERA.WebMaterial_UI:UI_Materials:AddImageToButton: Probably to fast..");
            }
        }

        // Render the Screen with used mtextur Materials
        public void DisplayUsedMaterials(IdList<GeometryId> usedMaterialsList, int showMaterialsFrom, int showMaterialsTo, int entriesPerPage,
                int currentPage)
        {
            var panel = WebMaterialBrowser_UI.Instance.ListPanel;
            panel.ClearPanel();
            // Clearing keeps button ids from a previous page out of the map before new buttons are
            // added.
            MaterialButtons.Clear();
            panel.ShowPanel("Benutzte Materialien","");

            panel.GetSpawner(ListPanelAreaType.Tabs).AddText("powered by mtextur | quamelor \n");
            panel.GetSpawner(ListPanelAreaType.Tabs).AddDivider();


            panel.GetSpawner(ListPanelAreaType.Tabs).AddButton("\uF053", "Zurück",
                WebMaterialBrowser_UI.Instance.DisplayPreviousScreen);

            // Add a button for each used Material
            Texture2D tempTexture = null;
            // The range is half-open and indexes the whole list, so the caller must keep
            // showMaterialsTo at or below usedMaterialsList.Count.
            for (var i = showMaterialsFrom; i < showMaterialsTo; i++)
            {
                var addButton = panel.GetSpawner(ListPanelAreaType.Tabs).AddImageButton_ToGrid(usedMaterialsList[i].ToString(),
                    tempTexture, "\uF03E", null, ClickOnMaterial);
                MaterialButtons.Add(addButton.GetId(), usedMaterialsList[i]);
                // Each button starts with a null texture and an icon, and its picture loads
                // asynchronously while the screen is already shown.
                StartCoroutine(AddImageToButton(addButton));
            }

            // check for current page etc.
            var intCurrentPage = currentPage - 1;
            // Pages are counted from the full list, so 25 materials at 12 per page give ceil(2.08)
            // = 3 pages, and currentPage 2 is passed as index 1.
            var intLastPage = (int)System.Math.Ceiling(usedMaterialsList.Count / (double)entriesPerPage);

            // add pagination
            var pagination = panel.GetSpawner(ListPanelAreaType.Tabs).AddPagination(intCurrentPage, intLastPage, WebMaterialBrowser_UI.Instance.UsedMaterialsPageChanger);

        }
    }
}
