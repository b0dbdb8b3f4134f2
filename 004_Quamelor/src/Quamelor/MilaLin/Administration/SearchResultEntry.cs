/*
 * One result row in the search list, set up either as a keyword or as a project. Both setup paths
 * store the JSON node, show its name field as the title, and then record which kind of result it
 * is.
 */
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Development;
using Prirevo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.MilaLin.Administration {

  public class SearchResultEntry : MonoBehaviour {
    #region Subtypes
    protected enum ResultType {
      Project,
      Keyword
    }
    #endregion Subtypes


    #region Variables

    /// <summary>
    /// Each entry's Awake overwrites this, so it points at the entry awoken last.
    /// </summary>
    protected static SearchResultEntry WorldReference;

    [Header("Connections")]
    public Text Title;

    protected bool                IsSetUp;
    protected bool                IsAwoken;
    protected ResultType          SearchResultType;
    protected JSONNode            Data = JSONNode.Empty();

    #endregion Variables


    #region Unity Methods

    protected void Awake() {
      if (!IsAwoken) {
        IsAwoken = true;
        WorldReference = this;
      }
    }

    #endregion Unity Methods


    #region Logic Methods

    protected void SetUp(JSONNode data) {
      Awake();

      IsSetUp = true;

      Data = data;

      // The node is expected to carry a name field, which is read as a string.
      Title.text = (string)data["name"];
    }

    public void SetUpAsKeyword(JSONNode data) {
      SetUp(data);

      SearchResultType = ResultType.Keyword;
    }

    public void SetUpAsProject(JSONNode data) {
      SetUp(data);

      SearchResultType = ResultType.Project;
    }
    #endregion Logic Methods


    #region Accessors
    #endregion Accessors


    #region Interface Methods

    public void OnClick() {
    }

    #endregion Interface Methods


    #region External Methods

    #endregion External Methods


  }
}
