/*
 * Builds the material-type screen in the shared list panel of the WebMaterialBrowser_UI singleton,
 * with a header, a manufacturer button, a field for entering an mtextur ID directly, a one-column
 * grid of type buttons, pagination and a cancel footer. Open takes the singleton's panel first,
 * then ShowScreen_Types clears and rebuilds it. TypeButtons ties each grid button's id to its type
 * id, so a click in DisplayMaterials can store that type under "type_id" and hand off to the
 * browser's DisplayMaterials coroutine.
 */
using System.Collections.Generic;
using System.Linq;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    // ReSharper disable once InconsistentNaming
    public class Types_UI : BaseListUI
    {
        /// <summary>
        /// Maps a grid button id to the id of the material type it shows; it is filled by
        /// DisplayTypeList and read by DisplayMaterials.
        /// </summary>
        private Dictionary<int, int> TypeButtons = new Dictionary<int, int>();

        #region Materialien mit Paginierung anzeigen

        // Display Manufacturers
        private void DisplayManufacturers() { WebMaterialBrowser_UI.Instance.StartCoroutine(WebMaterialBrowser_UI.Instance.DisplayManufacturers()); }

        // Apply Material from mtextur ID
        private void ApplyMaterial(string value)
        {
            // short.TryParse leaves intValue at 0 when the text is not a number or lies outside
            // the short range, so such input requests the material with id 0.
            short intValue;
            short.TryParse(value, out intValue);
            StartCoroutine(WebMaterialBrowser_UI.Instance.ApplyMaterial(new Id<GeometryId>(intValue)));
        }

        // Display Materials
        private void DisplayMaterials(Id<ButtonId> id)
        {
            // The indexer throws if the button id was not registered by DisplayTypeList for the
            // current screen.
            var typeId = TypeButtons[(int)id.Value];

            // The type is written before the coroutine starts, so anything that coroutine reads
            // from UrlVariables already has the chosen type.
            WebMaterialBrowser_UI.Instance.UrlVariables["type_id"] = typeId;


            WebMaterialBrowser_UI.Instance.StartCoroutine(WebMaterialBrowser_UI.Instance.DisplayMaterials());
        }
        
        public void ShowScreen_Types(List<MtexType> typeClassList, int totalEntries, int typesPage, int typesPerPage)
        {
            ListPanel.ClearPanel();
            // The map is cleared together with the panel so ids from an earlier page neither
            // linger nor collide with the keys that Add registers again.
            TypeButtons.Clear();
            ListPanel.ShowPanel("Material-Typ", "");

            // Header
            ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddText("powered by mtextur | quamelor \n");
            ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddDivider();

            // Manufacturer
            var searchButton  = ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddButton(FontAwesome.Manufacturer, "Hersteller", DisplayManufacturers);

            // Manual Mtex Search
            ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddInputField("mtextur ID", "", false, InputField.ContentType.Standard, null, ApplyMaterial);

            ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddDivider();

            // Add Material Grid
            DisplayTypeList(typeClassList, totalEntries, typesPage, typesPerPage);

            // Footer
            ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddNavigation(DialogNavigationType.DialogCancel, Close);
            
            ListPanel.SetCloseCallback(Close);

            // The layout is refreshed only after every element has been added to the tabs area.
            StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Tabs)).RefreshLayoutGroup());
        }

        protected void DisplayTypeList(List<MtexType> typeClassList, int totalEntries, int typesPage, int typesPerPage)
        {
            // 1 Column, childAlign MiddleCenter, cellsize 40
            ((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Tabs)).StartGrid(1, TextAnchor.MiddleCenter, 40);
            
            foreach (var mtexType in typeClassList)
            {
                var addButton = ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddButton_ToGrid("", mtexType.Name, null, DisplayMaterials);
                TypeButtons.Add((int)addButton.GetId(), mtexType.Id);
            };

            // check for current page etc.
            var intCurrentPage = typesPage - 1;
            // The page count is rounded up, so 45 entries at 20 per page give ceil(2.25) = 3
            // pages, and 0 entries give 0.
            var intLastPage = (int)System.Math.Ceiling(totalEntries / (double)typesPerPage);

            // add pagination
            var pagination = ListPanel.GetSpawner(ListPanelAreaType.Tabs).AddPagination(intCurrentPage, intLastPage, WebMaterialBrowser_UI.Instance.TypessPageChanger);
        }

        #endregion

        #region Grundsätzliche Screenfunktionen

        public void Open(List<MtexType> typeClassList, int totalEntries, int typesPage, int typesPerPage)
        {
            ListPanel = WebMaterialBrowser_UI.Instance.ListPanel;
            ShowScreen_Types(typeClassList, totalEntries, typesPage, typesPerPage);
        }

        /// <summary>
        /// Every exit, whether the footer button or the panel's close callback, goes through the
        /// singleton's Close with false.
        /// </summary>
        public void Close() { WebMaterialBrowser_UI.Instance.Close(false); }

        #endregion
    }
}
