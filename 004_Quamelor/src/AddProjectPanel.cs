/*
 * Shows the add-project panel and decides which of its six add-project buttons are visible.
 * Opening the panel through OpenCloseAddProjectPanel runs Refresh, which reads the current sub-app
 * type, camera capability and account state and sets each button's active flag. In the MilaLin and
 * Draronia sub-apps only the creation button shows. Elsewhere the search button always shows and
 * the rest depend on the advanced flag, which OnClickShowAdvanced sets before refreshing.
 */
using Prirevo.AccountUtil;
using UnityEngine;
using System.Collections;

public class AddProjectPanel : MonoBehaviour {

  /// <summary>
  /// Set to this instance by the first Awake, so other code can reach the panel without a scene
  /// lookup.
  /// </summary>
  public static AddProjectPanel WorldReference;

  [Header("Connections | Interface")]
  public GameObject Panel;
  public GameObject AddProjectBySearchButton;
  public GameObject AddProjectByQRButton;
  public GameObject AddProjectAdvancedButton;
  public GameObject AddProjectByAccountButton;
  public GameObject AddProjectByCreationButton;
  public GameObject AddProjectExamplesButton;
  
  protected bool IsSetUp;
  protected bool IsAwoken;

  private bool    ShowAdvancedAddProject = false;

  protected void Awake() {
    if( !IsAwoken ) {
      IsAwoken       = true;
      WorldReference = this;
    }
  }
  
  private void Refresh() {
    
    var subAppType = AppSwitch.WorldReference.GetSubApp().GetSubAppType();

    bool hasCam = Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetCam();
    bool isLoggedIn = Account.GetIsLoggedIn();
    bool isAdmin = Account.GetLoggedInAccountDetails().GetIsAdmin(false);

    switch( subAppType ) {
      
      case SubAppType.MilaLin:
      case SubAppType.Draronia:
        AddProjectBySearchButton.SetActive(false);
        AddProjectByQRButton.SetActive(false);
        AddProjectAdvancedButton.SetActive(false);
        AddProjectByAccountButton.SetActive(false);
        AddProjectByCreationButton.SetActive(true);
        AddProjectExamplesButton.SetActive(false);
        break;

      case SubAppType.ArchViewer://<-- fall through
      default:
        AddProjectBySearchButton.   SetActive(true);
        AddProjectByQRButton.       SetActive(hasCam);
        // Before the advanced view, the Advanced button is offered. Afterwards it hides, and the
        // account, creation and examples buttons appear under their own conditions. For example, a
        // logged-out non-admin then sees account and examples but not creation.
        AddProjectAdvancedButton.   SetActive(!ShowAdvancedAddProject);
        AddProjectByAccountButton.  SetActive(ShowAdvancedAddProject && !isLoggedIn);
        AddProjectByCreationButton. SetActive(ShowAdvancedAddProject && isAdmin);
        AddProjectExamplesButton.   SetActive(ShowAdvancedAddProject);
        break;
    }
  }

  // GUI methods
  public void OnClickShowAdvanced( bool doOpen ) {
    EnableAdvanced();  // <-- opening only!
    Refresh();
  }

  public void OnClickOpenCloseAddProject( bool doOpen ) {
    OpenCloseAddProjectPanel(doOpen);
  }

  public void OnClickOpenLogin() {
  }


  public void OnClickLoadDemos() {
    StartCoroutine( LoadDemos() );
  }

  private void EnableAdvanced() {
    ShowAdvancedAddProject = true;
  }

  private IEnumerator LoadDemos() {
    yield break;
  }

  public void OpenCloseAddProjectPanel( bool doOpen ) {
    Panel.SetActive(doOpen);
    if( doOpen ) {
      Refresh();
    }
  }
}
