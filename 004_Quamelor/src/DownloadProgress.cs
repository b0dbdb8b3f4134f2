/*
 * Drives a modal progress screen for loading several projects in turn. StartLoading records the
 * project count, shows the screen and blocks input. Each NextProject clears the phase lines, shows
 * the project name, updates the spinner and then advances the counter. AddPhase stacks phase lines
 * under the current project, and StopLoading hides both objects again.
 */
using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.UI;

public class DownloadProgress : MonoBehaviour {
  // Unity-Inspector Feed Connect
  // -> Exposed Objects and Values
  //    -> Visuals
  protected static DownloadProgress WorldReference;
  [Header("Connections")]
	public GameObject             InputBlock;
  public GameObject             ProgressScreen;

  public Spinner                ProgressSpinnerProjects;
  public RectTransform          ProgressBarProjs;
  public Text                   ProjName;
  public Text                   PhaseText;

  // Private/Protected
	protected bool                IsAwoken;
  private float                 ProjectCount;
  private float                 LoadingProject;

  private float                 BarWidth = 400;
  private string                DisplayedPhaseText = string.Empty;
  private string                PhaseLineTop = string.Empty;

  #region Unity Methods

  protected void Awake() {
    if( !IsAwoken ) {
			IsAwoken       = true;
      WorldReference = this;
    }
	}

  #endregion Unity Methods


  #region Logic Methods

  public void SetUp() {
    Awake();
  }

  private void RefreshProjectProgress() {
    ProgressSpinnerProjects.SetLoadingPosition( LoadingProject / ProjectCount );
  }

  private void RefreshPhaseText() {
    PhaseText.text = DisplayedPhaseText;
  }

  private void ResetPhases() {
    DisplayedPhaseText = string.Empty;
    PhaseLineTop       = string.Empty;
    RefreshPhaseText();
  }


  #endregion Logic Methods


  #region External Methods

  public void StartLoading ( int projCount ) {
    // A count of zero or less leaves the screen hidden, and this also keeps ProjectCount from
    // being zero when the spinner ratio is first computed.
    if( projCount > 0 ) {
      ProjectCount   = projCount;
      LoadingProject = 0;
      RefreshPhaseText();
      RefreshProjectProgress();

      ProgressScreen.SetActive(true);
      InputBlock    .SetActive(true);
    }
  }

  public void StopLoading() {
    ProgressScreen.SetActive(false);
    InputBlock    .SetActive(false);
  }

  public void NextProject( string projName ) {
    ResetPhases();
    ProjName.text = projName;
    // The ratio is taken before the increment, so with three projects the spinner shows 0/3, 1/3
    // and 2/3 as each one starts.
    RefreshProjectProgress();
    LoadingProject++;
  }

  public void AddPhase( string phaseText ) {
    if( string.IsNullOrEmpty( DisplayedPhaseText ) ) {
      DisplayedPhaseText = PhaseLineTop = phaseText;
    } else {
      // Strips the old top line from the text, then re-adds it below the new phase with its last
      // three characters cut, so that line needs at least three characters. Example: with
      // "Unpack..." over "Download", adding "Done" gives "Done", "Unpack", "Download".
      DisplayedPhaseText = DisplayedPhaseText.Substring( PhaseLineTop.Length );
      PhaseLineTop = PhaseLineTop.Substring( 0, PhaseLineTop.Length - 3 );

      DisplayedPhaseText =
        phaseText + "\n" +
        PhaseLineTop +
        DisplayedPhaseText;

      PhaseLineTop = phaseText;
    }

    RefreshPhaseText();
  }

  #endregion External Methods
}
