/*
 * Runs a multi-step dialog for sending a project's manufacturing task, through a singleton
 * MonoBehaviour that is found or created on demand. Open marks the dialog open, stores the
 * project, then runs SetState(Main). That step downloads the task, loads the cached instructions,
 * and picks Uploaded or NoUpload depending on whether the service reports new files. RefreshState
 * then shows the first screen for that state. Each ShowScreen_ method clears the shared feedback
 * panel and wires its buttons to other screen methods, so navigation runs through callbacks, not
 * through State. Close clears the panel and makes later refreshes do nothing.
 */
using Quamelor.BaseDALMERA.Delegates;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.ArchStructureDALMERA;
using Prirevo.ProjectUtil;
using Prirevo.AccountUtil;
using Quamelor.MilaLin.World;

namespace Quamelor.MilaLin
{
    public class ManufacturingService_UI : MonoBehaviour
    {
        #region MEMBERS
        /// <summary>
        /// Cached singleton, filled only by the Instance getter, either from the scene or from a
        /// newly created GameObject.
        /// </summary>
        private static ManufacturingService_UI _inst;

        #region CONNECTIONS
        #region INTERFACE
        /// <summary>
        /// Main is a request, not a resting state: SetState turns it into NoUpload or Uploaded
        /// after loading the project, so State never ends up as Main through the usual path.
        /// </summary>
        private enum InterfaceState { None, Main, NoUpload, Uploaded }
        [Header("Connections")]
        [Header("Connections | Interface")]
        private InterfaceState State;
        #endregion
        #endregion

        /// <summary>
        /// Gate for RefreshState; Open sets it before switching state so the first screen can
        /// appear, and Close clears it so a coroutine that finishes later shows nothing.
        /// </summary>
        protected bool IsOpen = false;

        /// <summary>
        /// Project chosen in Open; every download, upload path and instructions file path is
        /// derived from it.
        /// </summary>
        protected ProjectInstanceMetadata OpenProjectData;
        /// <summary>
        /// Instructions loaded from the cache by RefreshProject; the site, layer and send screens
        /// read and modify this object, so they rely on Open having completed first.
        /// </summary>
        protected ManufacturingInstructions Instructions;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Makes sure that there's allways an instance of this manager. Use this to access the manager.
        /// </summary>
        public static ManufacturingService_UI Instance
        {
            // Lookup order is the cached field first, then a scene search, then a new GameObject
            // named after the type's full name, so the getter never returns null.
            get
            {
                //try to load
                if (!_inst)
                {
                    //make sure an instance exists in scene
                    _inst = GameObject.FindObjectOfType<ManufacturingService_UI>();
                }

                //otherwise, create it
                if (!_inst)
                {
                    _inst = new GameObject(typeof(ManufacturingService_UI).ToString()).AddComponent<ManufacturingService_UI>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Returns if there's currently an instance, but without creating one.
        /// </summary>
        /// <returns></returns>
        public static bool GetHasInstance()
        {
            // Uses Unity's overloaded comparison, so a destroyed instance counts as absent; it
            // never calls the Instance getter, so it never creates an object.
            return _inst != null;
        }
        #endregion

        #region INTERFACE
        /// <summary>
        /// Shows the screen for the current State. Main and None fall through without drawing
        /// anything, which is why callers go through SetState.
        /// </summary>
        private void RefreshState()
        {
            if (!IsOpen)
            {
                return;
            }

            switch (State)
            {
                case InterfaceState.None:
                    break;

                case InterfaceState.NoUpload:
                    ShowScreen_StartTask();
                    break;

                case InterfaceState.Uploaded:
                    ShowScreen_Uploaded();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Ordered so the instructions file is read only after DownloadTask has finished and
        /// refreshed the cache it lives in.
        /// </summary>
        private IEnumerator RefreshProject()
        {
            //Download latest task
            yield return StartCoroutine(ManufacturingService.Instance.DownloadTask(OpenProjectData));

            //Get the instructions
            Instructions = ManufacturingInstructions.LoadFromFile(PathsLocal.GetCACHE() + ProjectPath.GetManufacturingServiceInstructions(OpenProjectData));
        }

        /// <summary>
        /// Coroutine that settles the dialog state. Only Main does work: it shows a loading screen
        /// keyed "unknown" while the project is refreshed, then chooses Uploaded when the service
        /// reports new files and NoUpload otherwise. Any other value is still applied as given,
        /// after the warning.
        /// </summary>
        private IEnumerator SetState(InterfaceState state)
        {
            if (state == InterfaceState.NoUpload || state == InterfaceState.Uploaded)
            {
                DBug.Log("You should not set this state directly. Set \"Main\" instead!", "ManufacturingService::SetState", VerbosityLevel.Warning, false);
            }

            InterfaceState NewState = state;

            switch (state)
            {
                case InterfaceState.Main:
                    BaseLoadingScreen.Instance.StartLoading("lädt", "unknown");
                    BaseLoadingScreen.Instance.AddPhase("Fortschritt");
                    BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");

                    yield return StartCoroutine(RefreshProject());

                    //Do we need to upload data?
                    NewState = ManufacturingService.Instance.GetHasAnyNewFiles(OpenProjectData) ? InterfaceState.Uploaded : InterfaceState.NoUpload;

                    BaseLoadingScreen.Instance.StopLoading("unknown");
                    break;
            }

            // Applied after the refresh, so RefreshState draws with instructions that are already
            // loaded.
            State = NewState;
            DBug.Log(State.ToString(), "ManufacturingService::SetState", VerbosityLevel.Verbose, false);
            RefreshState();
        }

        /// <summary>
        /// Ignores a repeat of the current choice. Otherwise it rebuilds the site screen so its
        /// Next target matches the new choice, then saves the instructions.
        /// </summary>
        private void ToggleSiteReference(SiteReference reference)
        {
            if (Instructions.SiteReference == reference)
            {
                return;
            }

            Instructions.SiteReference = reference;
            ShowScreen_SelectSite();
            SaveInstructionsToFile();
        }

        /// <summary>
        /// Writes to the same cache path that RefreshProject reads from, so the choice is still
        /// there after a reload.
        /// </summary>
        private void SaveInstructionsToFile()
        {
            //Save the new instructions
            Instructions.SaveToFile(PathsLocal.GetCACHE() + ProjectPath.GetManufacturingServiceInstructions(OpenProjectData));
        }

        /// <summary>
        /// Shows the success screen only after the service's SendTask coroutine has finished
        /// yielding.
        /// </summary>
        private IEnumerator SendTask()
        {
            yield return StartCoroutine(ManufacturingService.Instance.SendTask(OpenProjectData, Instructions));
            ShowScreen_Sent();
        }

        /// <summary>
        /// After the service marks the task complete, it runs Main again to reload the project and
        /// redraw the right screen.
        /// </summary>
        private IEnumerator CompleteTask()
        {
            yield return StartCoroutine(ManufacturingService.Instance.MarkTaskComplete(OpenProjectData));
            yield return SetState(InterfaceState.Main);
        }

        private IEnumerator ArchiveTask()
        {
            yield return StartCoroutine(ManufacturingService.Instance.DownloadToArchive(OpenProjectData));
        }

        private void OpenProjectUpdate()
        {
            // Reopens the project in the free-roam manager with the Update version, the same
            // version type that Open stamps on the metadata.
            StartCoroutine(FreeRoamManager.Instance.OpenProject(OpenProjectData.GetId(), ProjectVersionType.Update));
        }

        /// <summary>
        /// Opens a prefilled mail addressed to the support address, carrying the project identity
        /// and the logged-in account name, with placeholder lines for the user to fill in.
        /// </summary>
        private void AskForNewUpload()
        {
            Mail.OpenMailEditor("MilaLin: Änderungen am aktuellen Upload",
                "Guten Tag\n\n" +
                "Ich möchte gerne neue Daten zu diesem Projekt hochladen:\n" + OpenProjectData.GetIdentity() + "\n\n" +
                "Grund für den neuen Upload:\n" + "...\n\n" +
                "Änderungen im Vergleich zum letzten Upload:\n" + "...\n\n" +
                "Besten Dank und freundliche Grüsse,\n" + Account.GetLoggedInAccountDetails().GetName() + "\n",
                Support.Instance.GetSupportMail(), string.Empty);
        }
        #endregion

        #region SCREENS
        /// <summary>
        /// Entry screen for the NoUpload state; Next leads to the source question and the other
        /// button closes the dialog.
        /// </summary>
        protected void ShowScreen_StartTask()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Upload", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Laden Sie Ihre Dateien hoch, wir verarbeiten Sie. Mit dem Verarbeitungs- Auftrag müssen Sie keinen Finger rühren.\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.nextYes, Close, ShowScreen_SelectSource);
        }

        /// <summary>
        /// Branch point: one forward target leads to model selection and the other to the 2D-plan
        /// information path; both routes rejoin at ShowScreen_SelectSite.
        /// </summary>
        protected void ShowScreen_SelectSource()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Haben Sie ein 3D-Modell?", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("3D-Modelle können aus Ihrem CAD exportiert werden. Die gängigsten formate sind: ifc, fbx, obj, 3ds\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.cancelPrevNext, Close, ShowScreen_SelectModels, ShowScreen_InfoPlanUpload);
        }

        protected void ShowScreen_SelectModels()
        {
            // Opens the file picker on the Model folder of this project's service path; its
            // callbacks continue to the site screen, go back to the source screen, or close.
            PanelUploadFiles.Instance.OpenUploadFileSelection("3D-Modell wählen", "Wählen Sie 3D-Modelle und Texturen.\n", ManufacturingService.Instance.GetPathManufacturingService(OpenProjectData, ManufacturingService.FileCategory.Model), ShowScreen_SelectSite, ShowScreen_SelectSource, Close);
        }

        protected void ShowScreen_InfoPlanUpload()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Offerte Modellbau", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Sie haben nur 2D-Pläne? Kein Problem!\nAls 3D-Spezialisten erstellen wir Ihnen gerne ein preiswertes 3D-Modell aus bestehenden Plänen oder Skizzen.\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.prevNext, Close, ShowScreen_SelectPlans, ShowScreen_SelectSource);
        }

        protected void ShowScreen_SelectPlans()
        {
            // Same picker on the Plan folder, returning to the plan information screen when going
            // back.
            PanelUploadFiles.Instance.OpenUploadFileSelection("2D Pläne wählen", "Wählen Sie Pläne, Skizzen, etc. als Grundlage für die Erstellung eines 3D-Modells.\n", ManufacturingService.Instance.GetPathManufacturingService(OpenProjectData, ManufacturingService.FileCategory.Plan), ShowScreen_SelectSite, ShowScreen_InfoPlanUpload, Close);
        }

        /// <summary>
        /// Builds one toggle per site reference and fixes the Next target from the value stored
        /// when the screen is drawn. That is why ToggleSiteReference redraws this screen.
        /// </summary>
        protected void ShowScreen_SelectSite()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Wo steht das Gebäude?", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Damit wir das Gebäude präzise auf dem Grundstück platzieren können, brauchen wir eine der folgenden Angaben:\n");

            //OPTION BUTTONS
            Dictionary<Prirevo.ProjectUtil.SiteReference, ListButton> OptionButtons = new Dictionary<Prirevo.ProjectUtil.SiteReference, ListButton>();
            // The dictionary keys must include every value the instructions can hold; if the
            // stored SiteReference is not one of these three keys, the indexer below throws
            // KeyNotFoundException.
            OptionButtons.Add(SiteReference.OtherFiles, PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddToggle("Ersichtlich im Modell/in den Plänen", false, string.Empty, "\uF00C", delegate { ToggleSiteReference(SiteReference.OtherFiles); }));
            OptionButtons.Add(SiteReference.SitePlan, PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddToggle("Situationsplan", false, string.Empty, "\uF00C", delegate { ToggleSiteReference(SiteReference.SitePlan); }));
            OptionButtons.Add(SiteReference.Google, PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddToggle("Ersichtlich auf Google Maps", false, string.Empty, "\uF00C", delegate { ToggleSiteReference(SiteReference.Google); }));

            //SELECT THE CURRENT VALUE
            //Make sure there's NO events
            OptionButtons[Instructions.SiteReference].DeSelect(true, true);

            // The cast gives the conditional expression a delegate type, which two bare method
            // groups lack. Example: if SitePlan is stored, Next opens the site-plan picker; if
            // Google is stored, it goes straight to the extra options.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.prevNext, null, Instructions.SiteReference == SiteReference.SitePlan ? ShowScreen_SelectPlanSite : (Raise)ShowScreen_MoreOptions, ShowScreen_SelectSource);
        }

        protected void ShowScreen_SelectPlanSite()
        {
            // The picker uses the SitePlan folder and continues to the extra options, so this step
            // appears only when a site plan was chosen.
            PanelUploadFiles.Instance.OpenUploadFileSelection("Situationsplan wählen", "Wählen Sie einen Plan zur Bestimmung der Gebäudeposition.\n", ManufacturingService.Instance.GetPathManufacturingService(OpenProjectData, ManufacturingService.FileCategory.SitePlan), ShowScreen_MoreOptions, ShowScreen_SelectSite, Close);
        }

        protected void ShowScreen_MoreOptions()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Erweiterte Optionen", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Möchten Sie weitere Einstellungen vornehmen?\n");

            // The only extra option shown is the layer screen, which returns here through its back
            // button.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddButton("\uF0C9", "Ebenen", ShowScreen_Layers);

            PanelUserFeedback.Instance.EndList(DialogNavigationType.prevNext, Close, ShowScreen_SendTask, ShowScreen_SelectSite);
        }

        protected void ShowScreen_Layers()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Ebenen", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Es gibt die Möglichkeit, einzelne Elemente Ihres Modelles ein-/ausschaltbar zu machen.\n");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Wie soll das Modell in Ebenen unterteilt werden?\n");

            // Each edit is written straight into the in-memory Instructions through
            // SetLayerDivision; nothing here saves it to the cache file, so the value travels with
            // SendTask.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddInputField("keine Angaben", Instructions.LayerDivision, true, setOnChange: Instructions.SetLayerDivision);

            PanelUserFeedback.Instance.EndList(DialogNavigationType.prev, null, ShowScreen_MoreOptions, null);
        }

        protected void ShowScreen_SendTask()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Bereit zum Senden", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Sie sind nun bereit um die Dateien zur Verarbeitung hochzuladen.\n");
            // Confirming starts SendTask as a coroutine on this component, so it stops if the
            // component's GameObject is destroyed or deactivated.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.closeYesNo, Close, delegate { StartCoroutine(SendTask()); }, ShowScreen_MoreOptions);
        }

        protected void ShowScreen_Sent()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Senden Erfolgreich", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Gratulation! Ihre Dateien wurden erfolgreich hochgeladen.\n\nWir werden Ihre Unterlagen sichten und verarbeiten.Sobald die Verarbeitung abgeschlossen ist oder falls wir weitere Fragen haben, melden wir uns per Mail bei Ihnen.\n");
            PanelUserFeedback.Instance.EndList(DialogNavigationType.nextClose, Close, Close);
        }

        /// <summary>
        /// The parameterless form is the one RefreshState uses for the Uploaded state, so admin
        /// tools are offered there.
        /// </summary>
        protected void ShowScreen_Uploaded() { ShowScreen_Uploaded(true); }

        protected void ShowScreen_Uploaded(bool mayDisplayAdminTools)
        {
            PanelUserFeedback.Instance.ClearPanel();
            // The Uploaded state screen: a waiting message, a route to request a new upload, and
            // admin buttons when allowed.
            PanelUserFeedback.Instance.ShowPanel("In Bearbeitung", "\uF82C");

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Sobald Ihr Projekt bereit ist, erhalten Sie eine E-Mail.\n");

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddButton("\uF0EE", "Andere Daten hochladen", ShowScreen_ChangesOnUpload);

            if (mayDisplayAdminTools)
            {
                // AddAdminTools checks the account itself, so passing true only permits the tools
                // and never grants them.
                AddAdminTools();
            }

            PanelUserFeedback.Instance.EndList(DialogNavigationType.nextClose, Close, Close);
        }

        protected void ShowScreen_ChangesOnUpload()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Andere Daten hochladen", string.Empty);

            // New uploads are not accepted directly once a task is in progress; the user is sent
            // to support instead.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddText("Ihr Projekt wird derzeit bearbeitet.\n\nBitte nehmen Sie Kontakt mit uns auf, um neue Daten hochladen:\n" + Support.Instance.GetSupportMail() + "\n");

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.inner).AddButton("\uF0E0", "Kontakt aufnehmen", AskForNewUpload);

            PanelUserFeedback.Instance.EndList(DialogNavigationType.next, Close, Close);
        }

        protected void AddAdminTools()
        {
            // Returns for accounts that are not admin, leaving the bottom area empty.
            if (!Account.GetLoggedInAccountDetails().GetIsAdmin(false))
            {
                return;
            }

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.bottom).AddTitle("Admin Tools");

            // Both buttons start coroutines on this component. Completing a task reloads the state
            // afterwards, while the archive download leaves the screen as it is.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.bottom).AddButton("\uF0ED", "ordner öffnen", delegate { StartCoroutine(ArchiveTask()); });
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.bottom).AddButton("\uF2ED", "abschliessen", delegate { StartCoroutine(CompleteTask()); });
        }
        #endregion

        #region EXECUTION
        /// <summary>
        /// Public entry point and a coroutine, so callers must run it with StartCoroutine. IsOpen
        /// is set before SetState so that RefreshState will draw the first screen. The outer
        /// loading key wraps the inner "unknown" one started by SetState.
        /// </summary>
        public IEnumerator Open(ProjectInstanceMetadata projectData)
        {
            BaseLoadingScreen.Instance.StartLoading("lädt", "ManufacturingService::Open");
            IsOpen = true;

            OpenProjectData = projectData;
            // Stamps the Update version on the given metadata before any download or path lookup
            // uses it.
            OpenProjectData.Version = ProjectVersionType.Update;

            yield return StartCoroutine(SetState(InterfaceState.Main));
            BaseLoadingScreen.Instance.StopLoading("ManufacturingService::Open");
        }

        public void Close()
        {
            // Cleared before the panel so that any state change still running becomes a no-op
            // instead of redrawing.
            IsOpen = false;
            PanelUserFeedback.Instance.ClearPanel();
        }

        /// <summary>
        /// Public way to show the in-progress screen without admin tools, whatever the account's
        /// rights.
        /// </summary>
        public void ShowScreen_TaskOngoing()
        {
            ShowScreen_Uploaded(false);
        }
        #endregion
    }
}
