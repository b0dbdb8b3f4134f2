/*
 * Fetches material catalogue data from a web API as JSON and turns it into Unity materials and
 * textures. The small record classes each parse a JSON array string into a list of objects and can
 * flatten such a list to its names. MtexDownloadFunctions is a MonoBehaviour, found in the scene
 * or created on demand. Its coroutines send GET requests with an API key header and pass the JSON
 * text to those parsers. For one material they download its image and optional bump map, convert
 * the bump to a normal map and build a material. Every coroutine delivers its result through an
 * Action callback rather than a return value, so callers must run it as a coroutine and read the
 * result in that callback.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using Quamelor.WebAssetDALMERA.WebMaterials;

namespace Quamelor.WebAssetDALMERA.WebMaterials
{
    /// <summary>
    /// One colour record; the Serializable attribute lets Unity serialize its public fields.
    /// </summary>
    [Serializable]
    public class MtexColor
    {
        public int Id;
        public string Name;
        public string Hex;

        /// <summary>
        /// Builds one MtexColor per array element, by index, from the id, name and hex keys;
        /// JSONNode's implicit conversions supply the int and string values. An array of three
        /// objects yields three colours in the same order.
        /// </summary>
        public static List<MtexColor> JsonTypeToClass(string jsonLikeString)
        {
            JSONNode jsonString = JSONNode.Parse(jsonLikeString);
            List<MtexColor> outList = new List<MtexColor>();
            for (int i = 0; i < jsonString.Count; i++)
            {
                MtexColor tempColor = new MtexColor()
                {
                    Id = jsonString[i]["id"],
                    Name = jsonString[i]["name"],
                    Hex = jsonString[i]["hex"]
                };
                outList.Add(tempColor);
            }
            return outList;
        }

        /// <summary>
        /// Projects colours to their names in list order, keeping duplicates, so index i of the
        /// result belongs to index i of the input.
        /// </summary>
        public static List<string> ColorsList(List<MtexColor> colorClassList)  
        {
            List<string> outList = new List<string>();
            foreach (MtexColor mtexMaterialBasic in colorClassList)
            {
                outList.Add(mtexMaterialBasic.Name);
            }
            return outList;
        }
    }

    public class MtexManufacturer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Url { get; set; }
        public string Updated_at { get; set; }


        /// <summary>
        /// Reads id, name, shortname, url and updated_at from each array element; updated_at is
        /// kept as the raw string, not parsed as a date.
        /// </summary>
        public static List<MtexManufacturer> JsonManToClass(string jsonLikeString)
        {
            JSONNode jsonString = JSONNode.Parse(jsonLikeString);
            List<MtexManufacturer> outList = new List<MtexManufacturer>();
            for (int i = 0; i < jsonString.Count; i++)
            {
                MtexManufacturer tempManufacturer = new MtexManufacturer()
                {
                    Id = jsonString[i]["id"],
                    Name = jsonString[i]["name"],
                    ShortName = jsonString[i]["shortname"],
                    Url = jsonString[i]["url"],
                    Updated_at = jsonString[i]["updated_at"]
                };
                outList.Add(tempManufacturer);
            }
            return outList;
        }
            
        /// <summary>
        /// Name projection in input order, duplicates kept, matching ColorsList.
        /// </summary>
        public static List<string> ManufacturersList(List<MtexManufacturer> manClassList)
        {
            List<string> outList = new List<string>();
            foreach (MtexManufacturer mtexManufacturer in manClassList)
            {
                outList.Add(mtexManufacturer.Name);
            }
            return outList;
        }
    }

    /// <summary>
    /// JsonMatToClass fills only Id and Name of this type; the other properties have empty setters,
    /// so values assigned to them are not stored.
    /// </summary>
    public class MtexMaterial
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public object Info { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Archive_url_ref { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Created_at { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Updated_at { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Materialcode { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Materialgewicht { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Materialgewicht_unit { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Warmeleitfahigkeit { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Uwert { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Brandkennziffer { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Max_lange_l { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Max_lange_b { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Max_lange_d { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Min_lange_l { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Min_lange_b { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public object Min_lange_d { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Kennwerte_info { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public Color Color { get { DBug.NOT_YET_IMPLEMENTED(); return default(Color); } set { } }
        public string Type { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Subtype { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public List<string> Purposes { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public List<string> Subpurposes { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Manufacturer { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Product_line { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Image { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }
        public string Pdf { get { DBug.NOT_YET_IMPLEMENTED(); return null; } set { } }


        /// <summary>
        /// Same per-index parse as the other record classes, reading only the id and name keys of
        /// each element.
        /// </summary>
        public static List<MtexMaterial> JsonMatToClass(string jsonLikeString)
        {
            JSONNode jsonString = JSONNode.Parse(jsonLikeString);
            List<MtexMaterial> outList = new List<MtexMaterial>();
            for (int i = 0; i < jsonString.Count; i++)
            {
                MtexMaterial tempMaterial = new MtexMaterial()
                {
                    Id = jsonString[i]["id"],
                    Name = jsonString[i]["name"]
                };
                outList.Add(tempMaterial);
            }
            return outList;
        }

        /// <summary>
        /// Collects the keys under image.urls of one material's JSON. These are exactly the size
        /// names that GetMainTexture and GetBumpTexture can index with texturesize. The order is
        /// the node's key enumeration order.
        /// </summary>
        public static List<string> GetTextureSizes(JSONNode json)
        {
            List<string> outList = new List<string>();
            foreach (string key in json["image"]["urls"].Keys)
            {
                outList.Add(key);
            }           
            return outList;
        }
    }

    /// <summary>
    /// Material list entry whose id is wrapped in the typed Id&lt;GeometryId&gt; rather than kept
    /// as a bare int.
    /// </summary>
    public class MtexMaterialBasic
    {
        public Id<GeometryId> Id { get; set; }
        public string Name { get; set; }



        /// <summary>
        /// Each id is read as an int, widened to long and wrapped in Id&lt;GeometryId&gt;. Because
        /// of the int read, only ids in int range pass through unchanged.
        /// </summary>
        public static List<MtexMaterialBasic> JsonMaterialToClass(string jsonLikeString)
        {
            JSONNode jsonString = JSONNode.Parse(jsonLikeString);
            List<MtexMaterialBasic> outList = new List<MtexMaterialBasic>();
            for (int i = 0; i < jsonString.Count; i++)
            {
                MtexMaterialBasic tempMaterial = new MtexMaterialBasic()
                {
                    Id = new Id<GeometryId>((long)(int)jsonString[i]["id"]),
                    Name = jsonString[i]["name"]
                };
                outList.Add(tempMaterial);
            }
            return outList;
        }

        /// <summary>
        /// Name projection in input order, duplicates kept; pairs with GetMaterialIdFromName to map
        /// a chosen name back to an id.
        /// </summary>
        public static List<string> MaterialList(List<MtexMaterialBasic> matClasslList)
        {
            List<string> outList = new List<string>();
            foreach (MtexMaterialBasic mtexMaterialBasic in matClasslList)
            {
                outList.Add(mtexMaterialBasic.Name);
            }
            return outList;
        }

        /// <summary>
        /// Scans the whole list with ordinal, case-sensitive string equality and does not stop at a
        /// hit. With duplicate names the last match's id is returned, cast back from
        /// Id&lt;GeometryId&gt; to int; -1 means no name matched.
        /// </summary>
        public static int GetMaterialIdFromName(string Name, List<MtexMaterialBasic> matClassList)
        {
            int Id = -1;
            for (int i = 0; i < matClassList.Count; i++)
            {
                if (matClassList[i].Name == Name)
                {
                    Id = (int)matClassList[i].Id;
                }
            }
            return Id;
        }
    }


    /// <summary>
    /// Material type record with only an id and a name.
    /// </summary>
    public class MtexType
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Per-index parse of the id and name keys, as in the other record classes.
        /// </summary>
        public static List<MtexType> JsonTypeToClass(string jsonLikeString)
        {
            JSONNode jsonString = JSONNode.Parse(jsonLikeString);
            List<MtexType> outList = new List<MtexType>();
            for (int i = 0; i < jsonString.Count; i++)
            {
                MtexType tempType = new MtexType()
                {
                    Id = jsonString[i]["id"],
                    Name = jsonString[i]["name"]
                };
                outList.Add(tempType);
            }
            return outList;
        }

        /// <summary>
        /// Returns the id of the type whose Name matches exactly, scanning the whole list so the
        /// last duplicate wins, or -1 when none matches.
        /// </summary>
        public static int GetMaterialIdFromName(string Name, List<MtexType> TypeClassList)
        {
            int Id = -1;
            for (int i = 0; i < TypeClassList.Count; i++)
            {
                if (TypeClassList[i].Name == Name)
                {
                    Id = TypeClassList[i].Id;
                }
            }
            return Id;
        }

        /// <summary>
        /// Name projection in input order, duplicates kept.
        /// </summary>
        public static List<string> TypesList(List<MtexType> TypeClassList)  
        {
            List<string> outList = new List<string>();
            foreach (MtexType mtexType in TypeClassList)
            {
                outList.Add(mtexType.Name);
            }
            return outList;
        }
    }

    /// <summary>
    /// Holds production and staging base URLs and API keys. Of these fields, GetJsonLikeString and
    /// GetTotalEntries read only MtexturApiKey; the request URLs are built from
    /// MtexDownloadFunctions' own fields.
    /// </summary>
    public class MtexApiKeys
    {
        public static string MtexturUrl = "https://www.mtextur.com/api/v1/";
        public static string MtexturUrlStaging = "https://staging.mtextur.ch/api/v1/";

        public static string MtexturApiKey = "YOUR_MTEXTUR_API_KEY";
        public static string MtexturApiKeyStaging = "YOUR_MTEXTUR_STAGING_API_KEY";
    }

    /// <summary>
    /// Coroutine host for all downloads; its public IEnumerator methods are meant to be started
    /// with StartCoroutine, for example on Instance.
    /// </summary>
    public class MtexDownloadFunctions : MonoBehaviour
    {
        /// <summary>
        /// Endpoint names are appended to this directly, so it must keep its trailing slash.
        /// </summary>
        public static string MTexturApiUrl = "https://www.mtextur.com/api/v1/";
        /// <summary>
        /// Host prefix for image paths from the JSON, which are appended to it as they stand.
        /// </summary>
        public static string MTexturUrl = "https://www.mtextur.com";

        /// <summary>
        /// Cached component behind Instance; stays null until Instance is first read.
        /// </summary>
        private static MtexDownloadFunctions _inst;
        /// <summary>
        /// Looks for an existing component in the scene first and only then creates a new
        /// GameObject named after the type. Unity's bool test on Object also treats a destroyed
        /// component as missing, so a destroyed instance is replaced on the next read.
        /// </summary>
        public static MtexDownloadFunctions Instance
        {
            get
            {
                if (!_inst) _inst = FindObjectOfType<MtexDownloadFunctions>();
                if (!_inst) _inst = new GameObject(typeof(MtexDownloadFunctions).ToString()).AddComponent<MtexDownloadFunctions>();
                return _inst;
            }
        }

        /// <summary>
        /// Reports whether Instance has already cached a component, without triggering the lookup
        /// or creating anything.
        /// </summary>
        public static bool GetHasInstance() => _inst != null;

        #region Entry Methods

        /// <summary>
        /// Requests base URL + filter + "/" with paging parameters. When perPage is -1 it first
        /// asks for the endpoint's total and uses that as the page size with page 1, so the whole
        /// collection comes back in one request. For example, a Total of 42 gives
        /// ?per_page=42&amp;page=1.
        /// </summary>
        private IEnumerator GetByEndpoint(string filter, Action<string> result, int perPage = -1, int currentPage = -1)
        {
            var thisUrl = MTexturApiUrl + filter + "/";

            if (perPage == -1)
            {
                string thisTotalEntries = "";
                // Yielding the nested enumerator makes Unity run it to completion first, so
                // thisTotalEntries is set before TryParse. If the header is null or not a number,
                // TryParse leaves perPage at 0.
                yield return GetTotalEntries(thisUrl, value => thisTotalEntries = value);
                int.TryParse(thisTotalEntries, out perPage);
                currentPage = 1;
            }

            string jsonLikeString = "";

            thisUrl += "?per_page=" + perPage + "&page=" + currentPage;

            yield return GetJsonLikeString(thisUrl, value => jsonLikeString = value);
            // Called even when the request failed, with whatever text GetJsonLikeString handed on.
            result.Invoke(jsonLikeString);
        }

        
        #endregion

        #region Material JSON Methods

        /// <summary>
        /// Creates a standard material named after materialName and sets the main texture. It adds
        /// a normal map only when one was supplied, then sets the tiling from the main texture's
        /// aspect.
        /// </summary>
        private IdMaterial CreateMaterialFromTextures(Texture2D mainTexture, Texture2D normalTexture, Texture2D transparencyTexture, string materialName)
        {
            var thisMaterial = Material_Standard.CreateMaterial(materialName).Material; 
            thisMaterial.Material.name = materialName;

            thisMaterial.Material.mainTexture = mainTexture;

            if (normalTexture != null)
            {
                // The Standard shader only samples _BumpMap when the _NORMALMAP keyword is on;
                // setting the texture alone would leave the normal map unused.
                thisMaterial.Material.EnableKeyword("_NORMALMAP");
                thisMaterial.Material.SetTexture("_BumpMap", normalTexture);
            }

            // mainTexture must be non-null here, since MaterialTiling reads its width and height.
            thisMaterial.Material.mainTextureScale = MaterialTiling(mainTexture);

            DBug.Log(thisMaterial.ToString(), "Quamelor.WebAssetDALMERA.WebMaterials.MtexDownloadFunctions::CreateMaterialFromTextures");
            return thisMaterial;
        }

        /// <summary>
        /// Treats an image key as present when its small URL has text. A missing key or URL makes
        /// the cast give no text, so the concatenation equals the bare host and the method returns
        /// false. Only the small size is checked, even when another size is downloaded later.
        /// </summary>
        private bool CheckForTexture(JSONNode json, string type)
        {
            string textureString = MTexturUrl + (string)json[type]["urls"]["small"];

            if (textureString != MTexturUrl)
            {
                DBug.Log(type + "\n" + textureString, "Quamelor.WebAssetDALMERA.WebMaterials.MtexDownloadFunctions::CheckForTexture");
                return true;
            }
            return false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Appends each pair as key=value&amp; in dictionary enumeration order and skips values of
        /// -1, so callers can leave filters unset with -1. For example, {per_page:20, type:-1,
        /// page:2} gives materials/?per_page=20&amp;page=2&amp;, keeping the trailing &amp;; an
        /// empty dictionary gives materials/?.
        /// </summary>
        private string BuildUrl(Dictionary<string, int> urlVariabels)
        {           
            string endpointUrl = MTexturApiUrl + "materials/?";
            foreach (KeyValuePair<string, int> kvp in urlVariabels)
            {
                if (kvp.Value != -1)
                {
                    endpointUrl += kvp.Key + "=" + kvp.Value + "&";
                }
            }
            return endpointUrl;            
        }

        /// <summary>
        /// Scales U by height/width. A 1024 wide, 512 high texture gives (0.5, 1) times
        /// scaleFactor. A zero width yields an infinite or NaN factor rather than an exception, as
        /// this is float division.
        /// </summary>
        private Vector2 MaterialTiling(Texture texture, float scaleFactor = 1f)
        {
            Vector2 vecScale = new Vector2(scaleFactor, scaleFactor);            
            float factor = (float)texture.height / (float)texture.width;
            Vector2 vecTile = Vector2.Scale(new Vector2(factor, 1f), vecScale);
            return vecTile;
        }
        #endregion

        #region Texture Methods

        /// <summary>
        /// Looks up the requested size under image.urls and cuts off any query string before
        /// downloading.
        /// </summary>
        private IEnumerator GetMainTexture(JSONNode json, Action<Texture> result, string texturesize = "small")
        {
            // Placeholder only; DownloadTexture always calls back, so this is replaced before
            // result runs.
            Texture Texture = new Texture();

            string stringPath = MTexturUrl + (string)json["image"]["urls"][texturesize];
            stringPath = stringPath.Split('?')[0];

            yield return DownloadTexture(@"" + stringPath, value => Texture = value);

            result.Invoke(Texture);
        }

        /// <summary>
        /// Reads image_med as a direct path string, not through the urls sub-object the other
        /// getters use.
        /// </summary>
        private IEnumerator GetMediumTexture(JSONNode json, Action<Texture> result)
        {
            Texture Texture = new Texture();

            string stringPath = MTexturUrl + (string)json["image_med"];
            stringPath = stringPath.Split('?')[0];            

            yield return DownloadTexture(@"" + stringPath, value => Texture = value);

            result.Invoke(Texture);
        }

        /// <summary>
        /// Derives the medium bump URL from the original one by swapping the /original/ path
        /// segment for /download_medium/. If the path lacks that segment, the original-size file is
        /// downloaded. Without a bump map it calls back with null.
        /// </summary>
        private IEnumerator GetMediumTextureBump(JSONNode json, Action<Texture> result)
        {
            if (CheckForTexture(json, "image_map_bump"))
            {
                Texture Texture = new Texture();

                string stringPath = MTexturUrl + (string)json["image_map_bump"]["urls"]["original"];
                stringPath = stringPath.Split('?')[0].Replace("/original/", "/download_medium/");

                yield return DownloadTexture(@"" + stringPath, value => Texture = value);
                result.Invoke(Texture);
            }
            else
                result.Invoke(null);
        }

        /// <summary>
        /// Same existence check as GetMediumTextureBump, then downloads the requested size from
        /// image_map_bump.urls; calls back with null when there is no bump map.
        /// </summary>
        private IEnumerator GetBumpTexture(JSONNode json, Action<Texture> result, string texturesize = "small")
        {
            if (CheckForTexture(json, "image_map_bump"))
            {
                Texture Texture = new Texture();

                string stringPath = MTexturUrl + (string)json["image_map_bump"]["urls"][texturesize];
                stringPath = stringPath.Split('?')[0];

                yield return DownloadTexture(@"" + stringPath, value => Texture = value);
                result.Invoke(Texture);
            }
            else
                result.Invoke(null);
        }
        
        /// <summary>
        /// Null passes through as null, which CreateMaterialFromTextures reads as no normal map.
        /// The cast holds for textures from DownloadTexture, which hands on Texture2D objects in
        /// both of its branches.
        /// </summary>
        private Texture ConvertBumpToNormal(Texture NewBump)
        {
            Texture New = null;
            if (NewBump != null)
            {
                New = TextureHelper.BumpToNormalMap((Texture2D)NewBump);
            }
            else
            {
                New = null;
            }

            return New;
        }

        #endregion

        #region IEnumerators
        /// <summary>
        /// GET request carrying the API key; the using block disposes the request after the
        /// callback has run.
        /// </summary>
        public IEnumerator GetJsonLikeString(string someUrl, Action<string> result)
        {
            using (UnityWebRequest WebRequest = UnityWebRequest.Get(someUrl))
            {
                WebRequest.SetRequestHeader("X-Api-Key", MtexApiKeys.MtexturApiKey);
                yield return WebRequest.SendWebRequest();

                // A failed request hands on an empty string, which the parsers read as no entries,
                // so the caller's callback always runs.
                string jsonLikeString = "";
                if (WebRequest.isNetworkError || WebRequest.isHttpError)
                {
                    DBug.Log("Error: " + WebRequest.error, "Quamelor.WebAssetDALMERA.WebMaterials.MtexDownloadFunctions::GetJsonLikeString");
                }
                else
                {
                    jsonLikeString = WebRequest.downloadHandler.text;
                }
                result.Invoke(jsonLikeString);
            }
        }

        /// <summary>
        /// Only network errors are logged here; on an HTTP error status the Total header is still
        /// read and passed on.
        /// </summary>
        public IEnumerator GetTotalEntries(string someUrl, Action<string> result)
        {
            using (UnityWebRequest WebRequest = UnityWebRequest.Get(someUrl))
            {
                WebRequest.SetRequestHeader("X-Api-Key", MtexApiKeys.MtexturApiKey);
                yield return WebRequest.SendWebRequest();

                if (WebRequest.isNetworkError)
                {
                    DBug.Log("Error: " + WebRequest.error, "Quamelor.WebAssetDALMERA.WebMaterials.MtexDownloadFunctions::GetTotalEntries");
                }

                // The entry count comes from the "Total" response header, not from the body. The
                // value stays a string, null without the header or a reply; callers parse it.
                string totalEntries = WebRequest.GetResponseHeader("Total");
                result.Invoke(totalEntries);
                WebRequest.Dispose();
            }
        }

        /// <summary>
        /// Builds the same materials URL as GetMaterials from the same filter dictionary, so a
        /// caller can learn the total number of matches before choosing per_page and page.
        /// </summary>
        public IEnumerator GetTotalEntries(Dictionary<string, int> urlVariabels, Action<string> result)
        {
            string TotalEntries = "";
            string url = BuildUrl(urlVariabels);
            yield return GetTotalEntries(url, x => TotalEntries = x);
            result.Invoke(TotalEntries);
        }

        /// <summary>
        /// With the default -1 paging, GetByEndpoint fetches all types in one page; the JSON is
        /// parsed only after the request coroutine has finished.
        /// </summary>
        public IEnumerator GetTypes(Action<List<MtexType>> result, int perPage = -1, int currentPage = -1)
        {
            string JsonString = "";
            string thisFilter = "types";

            yield return GetByEndpoint(thisFilter, value => JsonString = value, perPage, currentPage);
            List<MtexType> thesePostJsonData = MtexType.JsonTypeToClass(JsonString);
            result.Invoke(thesePostJsonData);
        }

        /// <summary>
        /// Downloads the full type list just to count it; a failed request yields an empty list and
        /// a count of 0.
        /// </summary>
        public IEnumerator GetTypesCount(Action<int> result)
        {
            List<MtexType> postJsonData = new List<MtexType>();

            yield return GetTypes(value => postJsonData = value);
            result.Invoke(postJsonData.Count);
        }

        /// <summary>
        /// Same flow as GetTypes against the manufacturers endpoint.
        /// </summary>
        public IEnumerator GetManufacturers(Action<List<MtexManufacturer>> result, int perPage = -1, int currentPage = -1)
        {
            string JsonString = "";
            string thisFilter = "manufacturers";

            yield return GetByEndpoint(thisFilter, value => JsonString = value, perPage, currentPage);
            List<MtexManufacturer> thesePostJsonData = MtexManufacturer.JsonManToClass(JsonString);
            result.Invoke(thesePostJsonData);
        }

        /// <summary>
        /// Counts by downloading the full manufacturer list, like GetTypesCount.
        /// </summary>
        public IEnumerator GetManufacturersCount(Action<int> result)
        {      
            List<MtexManufacturer> postJsonData = new List<MtexManufacturer>();

            yield return GetManufacturers(value => postJsonData = value);
            result.Invoke(postJsonData.Count);
        }

        /// <summary>
        /// No paging parameters are exposed, so colours are always fetched as a single page sized
        /// to the endpoint's total.
        /// </summary>
        public IEnumerator GetColors(Action<List<MtexColor>> result)
        {
            string JsonString = "";
            string thisFilter = "colors";

            yield return GetByEndpoint(thisFilter, value => JsonString = value);
            List<MtexColor> thesePostJsonData = MtexColor.JsonTypeToClass(JsonString);
            result.Invoke(thesePostJsonData);
        }

        /// <summary>
        /// Unlike GetTypes, it does not ask for a total first. How many entries and which page come
        /// back depend only on the keys in UrlVariabels.
        /// </summary>
        public IEnumerator GetMaterials(Dictionary<string, int> UrlVariabels, Action<List<MtexMaterialBasic>> result)
        {
            string thisUrl = BuildUrl(UrlVariabels);
            string JsonString = "";
            yield return GetJsonLikeString(thisUrl, value => JsonString = value);
            List<MtexMaterialBasic> thesePostJsonData = MtexMaterialBasic.JsonMaterialToClass(JsonString);
            result.Invoke(thesePostJsonData);
        }

        /// <summary>
        /// Appends the numeric id to the materials endpoint and parses the reply into a JSONNode
        /// for the texture getters.
        /// </summary>
        public IEnumerator GetMaterialJSON(int matId, Action<JSONNode> result)
        {
            string jsonString = "";
            string url = MTexturApiUrl + "materials/" + matId;
            yield return GetJsonLikeString(url, value => jsonString = value);
            JSONNode jsonlike = JSONNode.Parse(jsonString);
            result.Invoke(jsonlike);
        }

        /// <summary>
        /// "medium" downloads the image_med picture and the derived medium bump map. Any other
        /// TextureSize is used as a key into image.urls for both. The bump is converted to a normal
        /// map, and the material is built only if outMaterial is given. outTexture receives the
        /// colour image; with both callbacks null the downloads still run.
        /// </summary>
        public IEnumerator CreateMaterial(int MaterialId, Action<IdMaterial> outMaterial = null, Action<Texture> outTexture = null, string TextureSize = "medium")
        {
            JSONNode MaterialJSON = JSONNode.Empty();
            yield return GetMaterialJSON(MaterialId, value => MaterialJSON = value);           

            // Placeholders; each getter's callback replaces them, and NewNormal is reassigned from
            // the conversion below.
            Texture NewTexture = new Texture();
            Texture NewBump = new Texture();
            Texture NewNormal = new Texture();

            if (TextureSize == "medium")
            {
                yield return GetMediumTexture(MaterialJSON, value => NewTexture = value);
                yield return GetMediumTextureBump(MaterialJSON, value => NewBump = value);
            }
            else
            {
                yield return GetMainTexture(MaterialJSON, value => NewTexture = value, TextureSize);
                yield return GetBumpTexture(MaterialJSON, value => NewBump = value, TextureSize);               
            }

            // Conversion runs before any material is built, so a null bump gives a null normal map
            // and the material gets only its main texture.
            NewNormal = ConvertBumpToNormal(NewBump);

            if (outMaterial != null)
            {
                // Both casts hold because every texture here came from DownloadTexture or is null.
                // The material is named after the numeric id.
                IdMaterial NewMaterial = CreateMaterialFromTextures(
                    (Texture2D)NewTexture,
                    (Texture2D)NewNormal,
                    null,
                    MaterialId.ToString()
                    );
                outMaterial.Invoke(NewMaterial);
            }

            if (outTexture != null)
            {
                outTexture.Invoke(NewTexture);
            }

        }

        /// <summary>
        /// On a network or HTTP error this still calls back, with an empty Texture2D rather than
        /// null. Null reaches CreateMaterial only from the bump getters when no bump map exists.
        /// </summary>
        public IEnumerator DownloadTexture(string url, Action<Texture> result)
        {            
            // UnityWebRequestTexture makes the download handler decode the response into a
            // Texture2D, which the success branch reads.
            UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                DBug.Log("No texture: " + www.error, "Quamelor.WebAssetDALMERA.WebMaterials.MtexDownloadFunctions::DownloadTexture");
                result.Invoke(new Texture2D(2, 2));
            }
            else
            {
                result.Invoke(((DownloadHandlerTexture)www.downloadHandler).texture);
            }
        }
        #endregion

        /// <summary>
        /// Builds a 2x2 ARGB32 texture without mipmaps, filled with one colour parsed from an HTML
        /// colour string such as #FF8800. The parse result is not checked. Apply uploads the pixels
        /// to the GPU, so the texture is ready to use when returned.
        /// </summary>
        public Texture2D GetColorTexture(string hex)
        {
            var newtex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            Color newCol;
            ColorUtility.TryParseHtmlString(hex, out newCol);
            Color[] fillPixels = newtex.GetPixels();
            for (int i = 0; i < fillPixels.Length; i++)
            {
                fillPixels[i] = newCol;
            }
            newtex.SetPixels(fillPixels);
            newtex.Apply();
            return newtex;
        }
    }
}
