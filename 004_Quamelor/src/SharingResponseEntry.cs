/*
 * Displays one pending share or approval request in a Unity UI list and lets the user view, accept
 * or reject it. SetUp must run before any click handler, because it stores the window, request and
 * type that the coroutines read. It fills the title and description at once, then starts a
 * coroutine that syncs the project metadata, builds ProjectInfo and registers RefreshThumb as the
 * callback for the slideshow's thumbnail. Answer sends the decision to the sharing or lifecycle
 * service, depending on Type, and then has the owning window reload its requests.
 */
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.ArchDALMERA.Project;
using Quamelor.MilaLin.World;
using Quamelor.MilaLin.UI;
using UnityEngine;
using UnityEngine.UI;
using Quamelor.ArchStructureDALMERA;
using System.Collections;
using Prirevo.GroupUtil;
using Prirevo.ProjectUtil;

/// <summary>
/// Entry of a ResponseRequest within the SharingResponseWindow
/// </summary>
public class SharingResponseEntry : MonoBehaviour{
    //Static References and Properties:
    public static SharingResponseEntry WorldReference;

    #region Connections
    [Header("Connections")]
    public Text Title;
    public Text Description;
    public RawImage Thumb;
    public ListButton ThumbsDown;
    #endregion

    #region LocalVariables
    private SharingResponseWindow SharingResponseWindow;
    protected bool IsSetUp = false;
    protected bool IsAwoken = false;
    /// <summary>
    /// Stays -1 until SetUp assigns the entry's position.
    /// </summary>
    private int Index = -1;
    private SharingResponseType Type;
    private ShareRequestData Request;
    private ProjectMetadata ProjectData;
    private InfoData ProjectInfo;
    #endregion

    #region Setup Methods
    /// <summary>
    /// Unity and SetUp can both call this, so the flag keeps the body to one run per instance;
    /// WorldReference ends up pointing at the most recently awoken entry.
    /// </summary>
    protected void Awake(){
        if(!this.IsAwoken){
            this.IsAwoken = true;

            SharingResponseEntry.WorldReference = this;
        }
    }

    public void SetUp(SharingResponseWindow sharingResponseWindow, int entryIndex, SharingResponseType type, ShareRequestData request){
        // Calling Awake here sets WorldReference even if SetUp runs before Unity has awoken the
        // component.
        this.Awake();
        this.IsSetUp = true;

        this.SharingResponseWindow = sharingResponseWindow;
        this.Index = entryIndex;
        this.Request = request;
        this.Type = type;

        // ViewProject later uses this cached metadata to look up the map pin by project id.
        this.ProjectData = this.Request.GetProject();

        // A request type with no case here leaves Title unchanged.
        switch(this.Type){
            case SharingResponseType.AddProject:
                this.Title.text = "Projekt aufnehmen";
            break;
            case SharingResponseType.UpdateProject:
                this.Title.text = "Projekt aktualisieren";
            break;
        }

        this.Description.text = request.GetDescription();
        
        if(request.GetStatus() == ShareRequestStatus.REJECTED){
            ThumbsDown.DeSelect(true, true);
        }
        // ProjectInfo stays null until this coroutine finishes, so nothing should read it before
        // then.
        StartCoroutine(this.RefreshProjectMetadata(request.GetProject()));
    }

    protected IEnumerator RefreshProjectMetadata(IProjectMetadata projectData){
        // The sync must finish before LoadFromCache, so the data read back from the local cache is
        // current.
        yield return StartCoroutine(ProjectCache.Instance.SyncMetaData(projectData.GetId(), false));
        var RefreshedProjectData = ProjectMetadata.LoadFromCache(projectData.GetId(), LocalPathManager.GetLocalCache());
        this.ApplyProjectInfo(RefreshedProjectData);
    }
    protected void RefreshThumb(){
        // Returns without change until images are loaded; the slideshow's refresh callback calls
        // this again later.
        if(!this.ProjectInfo.GetSlideShow().GetHasLoadedImages()){return;}
        Thumb.texture = this.ProjectInfo.GetSlideShow().GetFirstImage();
    }

    #endregion

    #region Trigger Methods
    public void OnClickView(){
        StartCoroutine(this.ViewProject());
    }
    public void OnClickAccept(){
        StartCoroutine(this.Answer(true));
    }
    public void OnClickReject(){
        StartCoroutine(this.Answer(false));
    }
    #endregion

    #region Trigger IEnumerators   
    protected IEnumerator ViewProject(){
        var Pin = FreeRoamManager.Instance.GetPin(this.ProjectData.GetId());
        // Without a pin the coroutine stops, and the window stays open.
        if(Pin == null){DBug.Log("Pin could not be found", "SharingResponseEntry::ViewProject", VerbosityLevel.Errors); yield break;}

        // Live is used only for types not listed below.
        ProjectVersionType Version = ProjectVersionType.Live;
        switch(this.Type){
            case SharingResponseType.AddProject: 
                Version = ProjectVersionType.Live;
            break;
            case SharingResponseType.UpdateProject:
                Version = ProjectVersionType.Approval;
            break;
        }

        yield return StartCoroutine(Pin.EnterProject(Version));
        // The window closes only after EnterProject has finished.
        this.SharingResponseWindow.OpenClose(false);
    }
    
    private IEnumerator Answer(bool doAccept){
        DBug.Log(string.Empty, "SharingResponseEntry::Answer", VerbosityLevel.Requests);
        BaseLoadingScreen.Instance.StartLoading("sendet", "SharingResponseEntry::Answer");
        BaseLoadingScreen.Instance.AddPhase(doAccept ? "einwilligung" : "ablehnung");

        // A type with no case sends no answer, but the loading screen is still stopped and the
        // list still refreshed.
        switch(this.Type){
            case SharingResponseType.AddProject:
                yield return StartCoroutine(ProjectSharing.AnswerRequest(Request.GetId(), doAccept));
                ProjectFocus.Instance.UnfocusProject();
            break;
            case SharingResponseType.UpdateProject:
                yield return StartCoroutine(Lifecycle.AnswerApprovalRequest(Request.GetId(), doAccept));
                ProjectFocus.Instance.UnfocusProject();
            break;
        }

        BaseLoadingScreen.Instance.StopLoading("SharingResponseEntry::Answer");
        // Reloading the requests lets the window rebuild its entries after the answer.
        yield return StartCoroutine(this.SharingResponseWindow.RefreshResponseRequests());
    }
    #endregion

    #region Body
    protected void ApplyProjectInfo(IProjectMetadata projectData){
        this.ProjectInfo = ProjectInfoData.FromProjectMetadata(this, projectData, LocalPathManager.GetLocalCache());
        // Registering the callback lets the thumbnail appear once the slideshow finishes loading
        // its images.
        this.ProjectInfo.GetSlideShow().EnterRefreshCallback(new Raise(this.RefreshThumb));
    }
    #endregion
}
