/*
 * A project entry in the administration list. It holds Inspector links to its image, name label,
 * spinner and a texture resource, plus fields for project metadata and a thumbnail. Awake only
 * sets the guard flag.
 */
using Quamelor.MilaLin.Lifecycle;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Network;
using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using Prirevo.UI;
using UnityEngine.UI;
using System.Collections;

namespace Quamelor.MilaLin.Administration {

  public class ProjectEntry : MonoBehaviour {
    #region Variables

    // Unity-Inspector Feed Connect
    // -> Exposed Objects and Values
    //    -> Visuals
    [Header("Connections")]
    public RawImage           Img;
    public Text               NameText;
    public GameObject         Spinner;

    //    -> Resources
    [Header("Resources")]
    public Texture2D UnderConstructionTex;

    // Private/Protected
    protected bool            IsSetUp;
    protected bool            IsAwoken;
    protected ProjectMetadata ProjectData;
    protected Texture2D       ProjectThumbnail;

    #endregion Variables


    #region Unity Methods

    protected void Awake() {
      // The guard means a second call of Awake has no further effect.
      if( !IsAwoken ) {
        IsAwoken = true;

      }
    }

    #endregion Unity Methods


    #region Logic Methods


    public void SetUp(JSONNode projectData) {
    }

    protected IEnumerator RefreshTexture() {
      yield break;
    }

    #endregion Logic Methods


    #region Accessors
    #endregion Accessors

    #region Interface Methods

    public void OnClick() {
      
    }

    #endregion Interface Methods

  }
}
