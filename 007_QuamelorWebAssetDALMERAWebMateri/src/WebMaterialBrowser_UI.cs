/*
 * Runs the mtextur material browser as a single scene component. It adds the four screen
 * components to its own object, keeps the paging state and query variables they share, and moves
 * between screens. Each Display coroutine records its screen in a history list, downloads counts
 * and entries through MtexDownloadFunctions, and hands them to the matching screen's Open method.
 * Screens call back into this class to change page, pick a colour, go back or apply a material.
 * Applying downloads the material, shows its details and passes it to the callback given to Open.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.BaseDALMERA.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    public class WebMaterialBrowser_UI : BaseListUI, IMaterialBrowser
    {
        private static WebMaterialBrowser_UI _inst;

        /// <summary>
        /// The first read finds an existing browser in the scene, or else creates a new GameObject
        /// with one, and caches it in _inst. Unity's null check on destroyed objects makes a later
        /// read search again.
        /// </summary>
        public static WebMaterialBrowser_UI Instance
        {
            get
            {
                if (!_inst)
                    _inst = FindObjectOfType<WebMaterialBrowser_UI>();

                if (!_inst)
                    _inst = new GameObject(typeof(WebMaterialBrowser_UI).ToString()).AddComponent<WebMaterialBrowser_UI>();

                return _inst;
            }
        }

        public static bool GetHasInstance()
        {
            // Unlike Instance, this never searches or creates, so it stays false until Instance
            // has been read.
            return _inst != null;
        }

        public string GetLibraryName()
        {
            return "mtextur";
        }
        public string GetBrowserLabel()
        {
            return "Material finden";
        }
        public string GetBrowseIcon()
        {
            return "\uF00E";
        }
        public IdMaterial GetNewMaterial()
        {
            return Material_Standard.CreateMaterial("Standard").Material;
        }
        /// <summary>
        /// TypesPage, UsedMaterialsPage and ManufacturerPage are one-based. The materials page is
        /// kept in UrlVariables instead.
        /// </summary>
        private int TypesPage = 1;
        private int EntriesPerPage = 12;
        private int UsedMaterialsPage = 1;
        private int ManufacturerPage = 1;
        /// <summary>
        /// Query values for the materials download, keyed by name. The indexer reads in this class
        /// rely on ResetUrlVariables having filled all five keys, as Open does first.
        /// </summary>
        public Dictionary<string, int> UrlVariables = new Dictionary<string, int>();
        protected IdList<GeometryId> UsedMaterialsList = new IdList<GeometryId>();
        protected List<MtexColor> ColorList = new List<MtexColor>();

        /// <summary>
        /// Holds screen names in the order first visited. Each Display coroutine adds its name only
        /// if it is absent, so a name appears at most once, and going back walks this list from the
        /// end.
        /// </summary>
        private List<string> ScreenHistory = new List<string> { "types" };

        private Delegates.SetIdMaterial ApplyCallback;
        private Delegates.SetBool CloseCallback;


        private void SetUpScreens()
        {
            // The Display coroutines find these screens by GetComponent, so they must exist before
            // the first of them runs.
            this.gameObject.AddComponent<Types_UI>();
            this.gameObject.AddComponent<Manufacturers_UI>();
            this.gameObject.AddComponent<Materials_UI>();
            this.gameObject.AddComponent<UsedMaterials_UI>();
        }

        private IEnumerator GetColors()
        {
            yield return MtexDownloadFunctions.Instance.GetColors((List<MtexColor> value) => { ColorList = value; });
        }

        private void ResetUrlVariables()
        {
            UrlVariables.Clear();
            UrlVariables.Add("manufacturer_id", -1);
            UrlVariables.Add("type_id", -1);
            UrlVariables.Add("color_id", -1);
            UrlVariables.Add("per_page", EntriesPerPage);
            UrlVariables.Add("page", 1);
        }

        public void Open(Delegates.SetIdMaterial applyCallback, Delegates.SetBool closeCallback)
        {
            //Set up screens
            SetUpScreens();

            ResetUrlVariables();

            //Go to the first screen
            StartCoroutine(DisplayTypes());

            // Runs alongside DisplayTypes. ColorList stays empty until it finishes, and
            // DisplayMaterials passes whatever the list holds at that moment.
            StartCoroutine(GetColors());

            this.ApplyCallback = applyCallback;
            this.CloseCallback = closeCallback;
        }


        public void Close(bool doSave = true)
        {
            // Clears the shared panel first, then passes doSave unchanged to the close callback.
            ListPanel.ClearPanel();

            if (CloseCallback != null)
                CloseCallback.Invoke(doSave);
        }

        public IEnumerator DisplayTypes()
        {
            if (ScreenHistory.Contains("types") == false)
                ScreenHistory.Add("types");

            int TotalEntries = 0;
            // The count and the page of types are fetched one after the other. TotalEntries stays
            // 0 if the callback never sets it.
            yield return MtexDownloadFunctions.Instance.GetTypesCount((int value) => { TotalEntries = value; });
            List<MtexType> Types = new List<MtexType>();
            yield return MtexDownloadFunctions.Instance.GetTypes((List<MtexType> value) => { Types = value; }, EntriesPerPage, TypesPage);

            this.gameObject.GetComponent<Types_UI>().Open(Types, TotalEntries, TypesPage, EntriesPerPage);
        }

        public IEnumerator DisplayMaterials()
        {
            if (ScreenHistory.Contains("materials") == false)
                ScreenHistory.Add("materials");

            // The total arrives as text and is parsed as an int. Text that does not parse counts
            // as zero entries.
            string TotalEntries = "";
            yield return MtexDownloadFunctions.Instance.GetTotalEntries(UrlVariables, (string value) => { TotalEntries = value; });
            List<MtexMaterialBasic> MaterialsList = new List<MtexMaterialBasic>();
            yield return MtexDownloadFunctions.Instance.GetMaterials(UrlVariables, (List<MtexMaterialBasic> value) => { MaterialsList = value; });
            int EntryCount;
            int.TryParse(TotalEntries, out EntryCount);
            this.gameObject.GetComponent<Materials_UI>().Open(ColorList, MaterialsList, EntryCount, UrlVariables["page"], EntriesPerPage);
        }

        public IEnumerator DisplayMaterial(Id<GeometryId> materialId, IdMaterial material)
        {
            JSONNode MaterialJSON = JSONNode.Empty();
            yield return MtexDownloadFunctions.Instance.GetMaterialJSON((int)materialId, (JSONNode value) => { MaterialJSON = value; });
            InfoData i = MaterialInfo.GetInfo(MaterialJSON);
            // The slideshow shows a single image: the texture read back from the applied material.
            i.GetSlideShow().Load(new Texture[] { MaterialHelper.GetTextureFromMaterial(material.Material) });

            InfoPanel.Instance.ShowPanel(i);
        }


        public IEnumerator ApplyMaterial(Id<GeometryId> materialId)
        {
            DBug.Log();
            // Each id is recorded once, and -1 is never recorded, so the used-materials list has
            // no repeats.
            if (UsedMaterialsList.Contains(materialId) == false && (int)materialId != -1)
                UsedMaterialsList.Add(materialId);

            IdMaterial NewMaterial = null;
            Texture NewTexture = null;
            yield return MtexDownloadFunctions.Instance.CreateMaterial((int)materialId, (IdMaterial value) => { NewMaterial = value; }, (Texture value) => { NewTexture = value; }, "medium");
            // Started as a separate coroutine, so the apply callback below runs without waiting
            // for the info JSON.
            StartCoroutine(DisplayMaterial(materialId, NewMaterial));

            if (ApplyCallback != null)
                ApplyCallback(NewMaterial);

            yield return null;
        }


        public IEnumerator DisplayUsedMaterials()
        {
            if (ScreenHistory.Contains("usedMaterials") == false)
                ScreenHistory.Add("usedMaterials");

            // For page 3 with 12 per page and 30 used materials, StartIndex is 24 and EndIndex is
            // min(36, 30) = 30.
            int StartIndex = (UsedMaterialsPage - 1) * EntriesPerPage;
            int EndIndex = Math.Min(StartIndex + EntriesPerPage, UsedMaterialsList.Count());
            this.gameObject.GetComponent<UsedMaterials_UI>().DisplayUsedMaterials(UsedMaterialsList, StartIndex, EndIndex, EntriesPerPage, this.UsedMaterialsPage);

            yield return null;
        }

        internal IEnumerator DisplayManufacturers()
        {
            if (ScreenHistory.Contains("manufacturers") == false)
                ScreenHistory.Add("manufacturers");

            int TotalEntries = 0;
            yield return MtexDownloadFunctions.Instance.GetManufacturersCount((int value) => { TotalEntries = value; });
            List<MtexManufacturer> ManufacturersList = new List<MtexManufacturer>();
            yield return MtexDownloadFunctions.Instance.GetManufacturers((List<MtexManufacturer> value) => { ManufacturersList = value; }, EntriesPerPage, ManufacturerPage);

            this.gameObject.GetComponent<Manufacturers_UI>().Open(ManufacturersList, TotalEntries, this.ManufacturerPage, this.EntriesPerPage);
        }
        public void DisplayPreviousScreen()
        {
            // Drops the current screen, then shows the one now last. With history types,
            // manufacturers, materials, going back from materials opens manufacturers.
            ScreenHistory.RemoveAt(ScreenHistory.Count - 1);

            switch (ScreenHistory[ScreenHistory.Count - 1])
            {
                case "types":
                    // Going back to types clears every filter and the materials page.
                    ResetUrlVariables();
                    StartCoroutine(DisplayTypes());
                    break;

                case "materials":
                    StartCoroutine(DisplayMaterials());
                    break;

                case "manufacturers":
                    UrlVariables["page"] = 1;
                    StartCoroutine(DisplayManufacturers());
                    break;

                // Any other name, such as usedMaterials, restarts the history at types with fresh
                // variables.
                default:
                    ScreenHistory.Clear();
                    ScreenHistory.Add("types");

                    ResetUrlVariables();
                    StartCoroutine(DisplayTypes());
                    break;
            }
        }

        public void TypessPageChanger(int i)
        {
            // Pagination reports zero-based indices, while the stored pages are one-based, so
            // index 0 becomes page 1.
            TypesPage = i + 1;
            StartCoroutine(DisplayTypes());
        }

        public void MaterialsPageChanger(int i)
        {
            UrlVariables["page"] = i + 1;
            StartCoroutine(DisplayMaterials());
        }

        public void ManufacturersPageChanger(int i)
        {
            ManufacturerPage = i + 1;
            StartCoroutine(DisplayManufacturers());
        }

        public void UsedMaterialsPageChanger(int i)
        {
            UsedMaterialsPage = i + 1;
            StartCoroutine(DisplayUsedMaterials());
        }

        public void SelectColor(int thisColorId)
        {
            UrlVariables["color_id"] = thisColorId;
            // The page goes back to 1 because the new colour filter can yield fewer pages than the
            // one being viewed.
            UrlVariables["page"] = 1;
            StartCoroutine(DisplayMaterials());
        }
    }
}
