/*
 * Builds the material-assignment list panel: a slot-selection dropdown, the assigned material with
 * a reset button and, once slots are selected, a library dropdown above a paged grid of material
 * buttons. It works through a MaterialAssigner and a MaterialSelector, either passed to Open or
 * found or added on the same GameObject by Build and linked to each other. Open checks setup,
 * enables selection and subscribes to selection, assignment and library events, each of which
 * redraws the panel through RefreshUi; Close removes those handlers and resets the page.
 * CanBeOpened gates every redraw and is switched off while the external material editor is open.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.BaseDALMERA.Tools;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class MaterialAssigner_UI : BaseListUI
    {
        #region Variables and properties

        private static MaterialAssigner_UI _inst;
        protected MaterialAssigner _materialAssigner;
        protected MaterialSelector _materialSelector;

        // Attributes
        [Header("Attributes")] public int RowCount = 4;

        public int ColumnCount = 3;

        // Resources
        [Header("Resources")] public GameObject MaterialAssigner_Button_Prefab;

        public Material HighlightMaterial;
        public Material InvisibleMaterial;

        /// <summary>
        /// When false, RefreshUi draws nothing; cleared by Close and while the editor is open, set
        /// again by Open, selection changes and the editor closing.
        /// </summary>
        protected bool CanBeOpened;
        /// <summary>
        /// Page passed to Pagination and the pagination bar; set by OnOpenPage and reset to 0 by
        /// Close.
        /// </summary>
        protected int CurrentPage;

        public static MaterialAssigner_UI Instance
        {
            get
            {
                // InstanceGetOrFind()
                if (!_inst)
                    _inst = FindObjectOfType<MaterialAssigner_UI>();
                if (!_inst)
                    _inst = new GameObject(typeof(MaterialAssigner_UI).ToString()).AddComponent<MaterialAssigner_UI>();

                return _inst;
            }
        }

        /// <summary>
        /// Reports only whether Instance has already been resolved; unlike Instance it neither
        /// searches the scene nor creates anything.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
        }

        public MaterialAssigner MaterialAssigner
        {
            get
            {
                // Lazily resolves both components on first access unless Open(assigner, selector)
                // already supplied them.
                if (!_materialAssigner) Build();
                return _materialAssigner;
            }
        }

        public MaterialSelector MaterialSelector
        {
            get
            {
                if (!_materialSelector) Build();
                return _materialSelector;
            }
        }

        #endregion

        /// <summary>
        /// Looks up each component before adding one, so repeated calls reuse what is already on
        /// the GameObject instead of stacking duplicates.
        /// </summary>
        protected void Build()
        {
            if (!_materialAssigner) _materialAssigner = gameObject.GetComponent<MaterialAssigner>();
            if (!_materialAssigner) _materialAssigner = gameObject.AddComponent<MaterialAssigner>();

            if (!_materialSelector) _materialSelector = gameObject.GetComponent<MaterialSelector>();
            if (!_materialSelector) _materialSelector = gameObject.AddComponent<MaterialSelector>();

            // Both directions are linked so each component can reach the other.
            _materialAssigner.Connect(_materialSelector);
            _materialSelector.Connect(_materialAssigner);
        }

        #region Interface logic

        protected void RefreshUi()
        {
            if (CanBeOpened)
                ShowScreen_Main();
        }

        protected void OnClickOpenBrowser()
        {
            OpenEditor();
        }

        /// <summary>
        /// Callback handed to the active library's editor; applies the edited material to the
        /// selected slots just like a grid click.
        /// </summary>
        protected void OnApplyEditedMaterial(IdMaterial material)
        {
            DBug.Log(material.ToString());

            MaterialAssigner.AssignMaterialToSelectedSlots(material);
        }

        /// <summary>
        /// The save flag is only logged; closing in either case re-enables redraws and rebuilds the
        /// panel.
        /// </summary>
        protected void OnClosedBrowser(bool save)
        {
            DBug.Log(save);

            InfoPanel.Instance.ClosePanel();
            CanBeOpened = true;
            RefreshUi();
        }

        public void OnClickMaterial(IdMaterial material)
        {
            DBug.Log(material.ToString());

            MaterialAssigner.AssignMaterialToSelectedSlots(material);
        }

        public void OnClickSelectMaterial(IdMaterial material)
        {
            DBug.Log(material.ToString());

            // Selects every slot that currently has this material's Id assigned.
            MaterialSelector.SelectAllMaterialSlotsByAssigned(material.Id);
        }

        public void OnClickFavorMaterial(IdMaterial material)
        {
            MaterialAssigner.ToggleMaterialFavorite(material);
        }

        /// <summary>
        /// Only the slot index is used; the dropdown id is ignored.
        /// </summary>
        protected void OnSelectMaterialSlot(Id<DropdownId> id, int slotIndex)
        {
            DBug.Log(string.Empty);

            MaterialSelector.SelectMaterialSlotFromList(slotIndex);
        }

        protected void OnClickResetSlotMaterial()
        {
            DBug.Log(string.Empty);

            MaterialAssigner.ResetSelectedSlots();
        }

        protected void OnOpenPage(int page)
        {
            DBug.Log(string.Empty);

            CurrentPage = page;
            RefreshUi();
        }

        protected void OnSelectionChange()
        {
            DBug.Log(string.Empty);

            CanBeOpened = true;
            RefreshUi();
        }

        protected void OnMaterialAssigned(IdMaterial assigned)
        {
            DBug.Log(string.Empty);

            RefreshUi();
        }

        protected void OnLibraryChange()
        {
            DBug.Log(string.Empty);

            RefreshUi();
        }

        #endregion

        #region Screens

        /// <summary>
        /// Clears and rebuilds the whole panel on every call, so each event handler just calls
        /// RefreshUi instead of patching single elements.
        /// </summary>
        protected virtual void ShowScreen_Main()
        {
            DBug.Log(string.Empty);

            ListPanel.ClearPanel();
            ListPanel.ShowPanel("Materialisierung", "");

            DisplayMaterialSlot();
            ListPanel.GetSpawner().AddSpacer();
            DisplayAssignment();
            ListPanel.GetSpawner().AddSpacer();
            ListPanel.GetSpawner().AddDivider();
            ListPanel.GetSpawner().AddSpacer();

            if (MaterialSelector.GetHasSelectedMaterialSlots())
            {
                DisplayLibraries();

                DisplayMaterials();
            }

            ListPanel.SetCloseCallback(Close);
            // Run as a coroutine after all elements are spawned so the layout group is
            // recalculated with the final content.
            StartCoroutine(ListPanel.GetSpawner().RefreshLayoutGroup());
        }

        protected void DisplayMaterialSlot()
        {
            ListPanel.GetSpawner().AddText("Auswahl:", 20);

            var materialSlotNames = MaterialSelector.GetSelectionList();

            ListPanel.GetSpawner().AddDropdown(materialSlotNames, 
                MaterialSelector.GetActiveSelectionIndex(),
                OnSelectMaterialSlot,
                415);
        }

        protected void DisplayAssignment()
        {
            ListPanel.GetSpawner().AddText("Zugewiesenes Material:", 20);

            var hasMaterial = MaterialSelector.GetHasAssignedMaterial();

            var button = ListPanel.GetSpawner().AddButton(hasMaterial ? FontAwesome.Material_Unlink : FontAwesome.Material, 
                MaterialSelector.GetAssignedMaterialName(), OnClickResetSlotMaterial);

            // With nothing assigned the reset button stays visible but disabled.
            if (!hasMaterial) button.GetButton().interactable = false;
        }

        protected void DisplayLibraries()
        {
            ListPanel.GetSpawner().AddText("Material-Sammlung:", 20);

            // The library holder supplies the options, the preselected index and its own change
            // callback, so switching libraries is handled there and reported back through
            // OnLibraryChange.
            MaterialAssigner.AssignableMaterials.GetDropdownInfo(out var materials, out var defaultIndex, out var callback);
            ListPanel.GetSpawner().AddDropdown(materials, defaultIndex, callback, 215);
        }

        protected void DisplayMaterials()
        {
            DBug.Log(string.Empty);

            ListPanel.GetSpawner().StartGrid(ColumnCount);

            // Count all slots
            var activeLibrary = MaterialAssigner.AssignableMaterials.GetActiveLibrary();
            // The browser button takes a grid cell, so it leaves one slot less per page. With the default 4
            // rows and 3 columns, 11 materials plus the browser make 12 slots.
            var slotCount = activeLibrary.Library.AccessLibrary().Count;
            // E.g. 4 rows by 3 columns gives 12 cells before the browser cell is subtracted.
            var slotsPerPage = GetCurrentMaterialRowCount() * ColumnCount;

            // Add Browser button
            var hasBrowserButton = AddBrowserButton();
            if (hasBrowserButton)
            {
                slotsPerPage -= 1;
            }

            // Get page
            var pagination = new Pagination(slotCount, 1, slotsPerPage, CurrentPage);
            // Holds only the materials on the current page, read back by position in the loop
            // below.
            var pageSlots = new OrderedDictionary<string, IdMaterial>(
                pagination.GetItemsOnPage(activeLibrary.Library.AccessLibrary()));

            // Add slots to grid
            for (var pageIndex = 0; pageIndex < pagination.GetItemsPerPage(); pageIndex++)
            {
                // Short pages are padded with disabled empty cells so the grid keeps its shape;
                // e.g. if a page yields 4 materials and GetItemsPerPage returns 11, 7 disabled
                // cells follow.
                if (pageIndex >= pageSlots.Count)
                {
                    ListPanel.GetSpawner().AddButton_ToGrid().GetButton().interactable = false;
                    continue;
                }

                AddMaterialButton(pageSlots.GetIndex(pageIndex));
            }

            // Pagination
            ListPanel.GetSpawner().AddSpacer();
            // The pagination bar appears only when Pagination says the items do not fit on one
            // page.
            if (pagination.GetPaginationIsRequired())
                ListPanel.GetSpawner().AddPagination(CurrentPage, pagination.GetPageCount(), OnOpenPage);
        }

        /// <summary>
        /// Returns false when the active library has no browser, in which case no cell is spent on
        /// it and the page keeps its full slot count.
        /// </summary>
        protected bool AddBrowserButton()
        {
            var browser = MaterialAssigner.AssignableMaterials.GetActiveLibrary(true).Browser;
            if (browser == null) return false;
            ListPanel.GetSpawner().AddButton_ToGrid(browser.GetBrowseIcon(), browser.GetBrowserLabel(), OnClickOpenBrowser);
            return true;
        }

        protected void AddMaterialButton(IdMaterial material)
        {
            var slotTexture = MaterialHelper.GetTextureFromMaterial(material.Material);

            var prefab = MaterialAssigner_Button_Prefab;
            // The material name is shown as the label only when no texture could be taken from the
            // material; otherwise the texture speaks for itself.
            var button = ListPanel.GetSpawner().AddImageButton_ToGrid(slotTexture == null ? material.Name : "", 
                slotTexture, "\uF03E", prefab: prefab);
            // The prefab must carry a MaterialAssigner_Button, which receives this UI and the
            // material so its clicks reach OnClickMaterial and the related handlers.
            button.GetComponent<MaterialAssigner_Button>().SetUp(this, material);
        }

        #endregion

        #region Methods

        protected void OpenEditor()
        {
            // Blocks redraws from events fired during editing; OnClosedBrowser turns them back on.
            CanBeOpened = false;
            MaterialAssigner.AssignableMaterials.GetActiveLibrary(true).OpenEditor(OnApplyEditedMaterial, OnClosedBrowser);
        }

        public void Open(MaterialAssigner assigner, MaterialSelector selector)
        {
            // Replacing the fields here means Build never runs for these components, so they are
            // not linked to each other by this class.
            _materialAssigner = assigner;
            _materialSelector = selector;
            Open();
        }

        /// <summary>
        /// Each check returns early, before any event is subscribed or selection enabled.
        /// </summary>
        public void Open()
        {
            if (!IsSetUp)
            {
                DBug.Log("This ListUI ist not set up yet!", DBug.ERROR);
                return;
            }

            if (!MaterialAssigner.GetIsSetUp())
            {
                DBug.Log("The this.MaterialAssigner needs to be set up before calling this function!", DBug.ERROR);
                return;
            }

            // Attributes are applied first and then read back, so missing materials show up as
            // GetAttributesSet returning false.
            PaintHighlight.SetAttributes(HighlightMaterial, InvisibleMaterial);
            if (!PaintHighlight.GetAttributesSet())
            {
                DBug.Log("No HighlightMaterial or InvisibleMaterial set!", DBug.ERROR);
                return;
            }

            CanBeOpened = true;

            MaterialSelector.EnDisableSelection(true);
            RefreshUi();

            // Subscribed after the first draw, so events only trigger later redraws.
            MaterialSelector.OnSelectionListChangedDelegate += OnSelectionChange;
            MaterialAssigner.OnApplyMaterialToSelectedSlotsDelegate += OnMaterialAssigned;
            MaterialAssigner.AssignableMaterials.OnLibraryChange += OnLibraryChange;
        }

        public void Close()
        {
            DBug.Log(string.Empty);

            // Cleared first so no handler redraws the panel while it is being torn down.
            CanBeOpened = false;

            ListPanel.ClearPanel();
            CurrentPage = 0;
            MaterialSelector.EnDisableSelection(false);

            MaterialSelector.OnSelectionListChangedDelegate -= OnSelectionChange;
            MaterialAssigner.OnApplyMaterialToSelectedSlotsDelegate -= OnMaterialAssigned;
            MaterialAssigner.AssignableMaterials.OnLibraryChange -= OnLibraryChange;

            InfoPanel.Instance.ClosePanel();
        }

        /// <summary>
        /// Row count used for page size in DisplayMaterials.
        /// </summary>
        protected int GetCurrentMaterialRowCount()
        {
            return RowCount;
        }
        #endregion
    }
}
