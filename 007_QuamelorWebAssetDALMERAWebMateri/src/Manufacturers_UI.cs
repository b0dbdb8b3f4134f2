/*
 * Shows one page of manufacturers as a single-column grid of buttons in the browser's shared list
 * panel, followed by pagination and a back button. Open binds the panel, ShowScreen_Manufacturers
 * clears and rebuilds it, and DisplayManufacturers adds the buttons and records which manufacturer
 * each one stands for. A click looks that manufacturer up, writes it into the browser's shared URL
 * variables and starts the browser's materials screen.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    public class Manufacturers_UI : BaseListUI
    {
        //Store Buttons
        private Dictionary<int, int> ManufacturerButtons = new Dictionary<int, int>();

        //Buttons Callbacks
        private void DisplayMaterials(Id<ButtonId> id)
        {
            int ManufacturerId = ManufacturerButtons[(int)id.Value];
            WebMaterialBrowser_UI.Instance.UrlVariables["manufacturer_id"] = ManufacturerId;
            // The coroutine runs on the browser rather than on this component and filters by the
            // manufacturer id just stored.
            WebMaterialBrowser_UI.Instance.StartCoroutine(WebMaterialBrowser_UI.Instance.DisplayMaterials());
        }


        protected void ShowScreen_Manufacturers(List<MtexManufacturer> manufacturers, int totalEntries, int currentPage, int entriesPerPage)
        {
            IListPanel Panel = WebMaterialBrowser_UI.Instance.ListPanel;
            Panel.ClearPanel();
            ManufacturerButtons.Clear();

            Panel.ShowPanel("Hersteller", "");

            Panel.GetSpawner(ListPanelAreaType.MainArea).AddText("powered by mtextur | quamelor \n", 0, 0, null);
            Panel.GetSpawner(ListPanelAreaType.MainArea).AddDivider();
            DisplayManufacturers(manufacturers, totalEntries, currentPage, entriesPerPage);

            Panel.GetSpawner(ListPanelAreaType.MainArea).AddNavigation(DialogNavigationType.Back, WebMaterialBrowser_UI.Instance.DisplayPreviousScreen, null, true, Navigation.Mode.Automatic);

            Panel.SetCloseCallback(Close);

            // Started only after every element is added, so the layout refresh sees the finished
            // list.
            StartCoroutine(((ListSpawner)Panel.GetSpawner(ListPanelAreaType.MainArea)).RefreshLayoutGroup());
        }

        protected void DisplayManufacturers(List<MtexManufacturer> manufacturers, int totalEntries, int currentPage, int entriesPerPage)
        {
            ((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.MainArea)).StartGrid(1, TextAnchor.MiddleCenter);

            //Display Manufacturers
            foreach (MtexManufacturer thisManufacturer in manufacturers)
            {
                var ManufacturerButton = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddButton_ToGrid("", thisManufacturer.Name, null, new ClickButton(DisplayMaterials));
                ManufacturerButtons.Add((int)ManufacturerButton.GetId(), thisManufacturer.Id);
            }

            //Pagination
            int numberOfPages = (int)System.Math.Ceiling((double)totalEntries / entriesPerPage);
            // Pages are rounded up, so 25 entries at 12 per page give 3. The pagination takes a
            // zero-based page, hence currentPage - 1, and ManufacturersPageChanger adds the 1
            // back.
            var newPagination = ListPanel.GetSpawner(ListPanelAreaType.MainArea).AddPagination(currentPage - 1, numberOfPages, WebMaterialBrowser_UI.Instance.ManufacturersPageChanger);
        }

        public void Open(List<MtexManufacturer> manufacturers, int totalEntries, int currentPage, int entriesPerPage)
        {
            // Must run before the screen is built, because DisplayManufacturers reads this
            // ListPanel field.
            ListPanel = WebMaterialBrowser_UI.Instance.ListPanel;
            ShowScreen_Manufacturers(manufacturers, totalEntries, currentPage, entriesPerPage);
        }

        public void Close()
        {
            WebMaterialBrowser_UI.Instance.Close(true);
        }
    }
}
