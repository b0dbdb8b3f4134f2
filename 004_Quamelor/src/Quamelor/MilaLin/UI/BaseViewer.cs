/*
 * Runs viewer tabs, each paired with an admin that tracks a single active tab. A tab opens or
 * closes either through its admin, which may refuse to reopen the active tab, or directly. It then
 * builds its content in SpawnTab or drops its bookkeeping in ClearStats. The config tabs share the
 * lazily created ConfigTabAdmin and fill the ToolConfigPanel content list. The account tab shows
 * login state, the layer tab lists layer toggles per group, and the material tab hands the panel
 * to the material assigner.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Quamelor.WebAssetDALMERA.WebMaterials;
using Prirevo.AccountUtil;
using System.Collections.Generic;
using UnityEngine;


namespace Quamelor.MilaLin.UI
{
    /// <summary>
    /// Base for a tab. Subclasses supply the admin and decide whether opening and closing goes
    /// through it, then override SpawnTab and ClearStats to build and reset their content.
    /// </summary>
    public class BaseViewerTab : MonoBehaviour
    {

        /// <summary>
        /// Returns null here, so any subclass that reaches OpenCloseTab, ToggleSmart or
        /// GetIsActiveTab must override this, because those call members on the result.
        /// </summary>
        protected virtual BaseViewerTabAdmin GetTabAdmin()
        {
            return null;
        }

        /// <summary>
        /// True sends OpenClose through the admin. False spawns or clears the content directly and
        /// leaves the admin's active tab unchanged.
        /// </summary>
        protected virtual bool GetTabControlsPanel()
        {
            return true;
        }

        /// <summary>
        /// Subscribes at wake-up so that moving the viewer to a different node type closes this
        /// tab.
        /// </summary>
        protected virtual void Awake()
        {
            ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate += OnEnterDifferentNodeType;
        }

        protected virtual void OnEnterDifferentNodeType(UiNodeType type)
        {
            OpenCloseTab(false);
        }

        /// <summary>
        /// The admin returns false only when asked to open the tab that is already active, and the
        /// content is then left as it is. In every other case the content is spawned when opening
        /// and cleared when closing, even if this tab was not the active one.
        /// </summary>
        protected void OpenCloseTab(bool doOpen)
        {
            bool doSpawn = GetTabAdmin().OpenCloseTab(this, doOpen);
            if (!doSpawn)
                return;
            DeSpawnTab(doOpen);
        }

        protected void DeSpawnTab(bool doSpawn)
        {
            if (doSpawn)
            {
                SpawnTab();
            }
            else
            {
                ClearStats();
            }
        }


        protected virtual void SpawnTab()
        {
        }

        protected virtual void ClearStats()
        {
        }

        /// <summary>
        /// Opens this tab unless the admin already reports it as active, in which case the tab
        /// closes.
        /// </summary>
        public void ToggleSmart()
        {
            OpenClose(this != GetTabAdmin().GetActiveTab());
        }

        public void OpenClose(bool doOpen)
        {
            if (GetTabControlsPanel())
                OpenCloseTab(doOpen);
            else
                    DeSpawnTab(doOpen);
        }

        /// <summary>
        /// The logging only traces the comparison. The result is whether this tab is the admin's
        /// active tab, so it is false when no tab is active.
        /// </summary>
        public bool GetIsActiveTab()
        {
            if (GetTabAdmin().GetActiveTab() == null)
                DBug.Log("No active tab", "Quamelor.MilaLin.UI.BaseViewerTab::GetIsActiveTab", VerbosityLevel.Info, true);
            else
                DBug.Log(DBug.GetGameObjectPath(transform) + " == " + DBug.GetGameObjectPath(GetTabAdmin().GetActiveTab().transform), "Quamelor.MilaLin.UI.BaseViewerTab::GetIsActiveTab", VerbosityLevel.Info, true);
            return (this == GetTabAdmin().GetActiveTab());
        }
    }

    /// <summary>
    /// Keeps at most one active tab. Subclasses decide what opening and closing do to the shared
    /// panel.
    /// </summary>
    public class BaseViewerTabAdmin : MonoBehaviour
    {
        protected BaseViewerTab ActiveTab;

        public BaseViewerTab GetActiveTab()
        {
            return ActiveTab;
        }

        protected virtual void OpenTab(BaseViewerTab instigator)
        {

        }

        protected virtual void CloseTab()
        {
        }

        /// <summary>
        /// Worked cases with A active: opening A again returns false and changes nothing. Opening B
        /// calls OpenTab(B) and returns true. Closing B calls nothing and still returns true,
        /// because only the active tab can be closed here.
        /// </summary>
        public virtual bool OpenCloseTab(BaseViewerTab instigator, bool doOpen)
        {
            DBug.Log((instigator == null ? "unknown" : DBug.GetGameObjectPath(instigator.transform)) + ", " + doOpen, "Quamelor.MilaLin.UI.BaseTabAdmin::OpenCloseTab", VerbosityLevel.Info, false);
            if ((ActiveTab == instigator) && doOpen)
            {
                DBug.Log("Already open", "Quamelor.MilaLin.UI.BaseTabAdmin::OpenCloseTab", VerbosityLevel.Info, false);
                return false;
            }
            if (doOpen)
            {
                OpenTab(instigator);
            }
            else if ((ActiveTab == instigator) && !doOpen)
            {
                CloseTab();
            }
            return true;
        }

        public void CloseAnyTab()
        {
            CloseTab();
        }
    }

    public class BaseConfigTab : BaseViewerTab
    {
        protected override BaseViewerTabAdmin GetTabAdmin()
        {
            return ConfigTabAdmin.Instance;
        }

        protected override bool GetTabControlsPanel()
        {
            return false;
        }
    }

    /// <summary>
    /// Admin for every config tab. Opening clears the ToolConfigPanel and makes the panel's close
    /// callback close the tab.
    /// </summary>
    public class ConfigTabAdmin : BaseViewerTabAdmin
    {
        private static ConfigTabAdmin _inst;

        /// <summary>
        /// Uses the cached instance, or else one found in the scene, or else creates a GameObject
        /// named after the type. Callers therefore always get a component.
        /// </summary>
        public static ConfigTabAdmin Instance {
            get
            {
                if (!_inst)
                    _inst = FindObjectOfType<ConfigTabAdmin>();

                if (!_inst)
                    _inst = new GameObject(typeof(ConfigTabAdmin).ToString()).AddComponent<ConfigTabAdmin>();

                return _inst;
            }
        }

        protected override void OpenTab(BaseViewerTab instigator)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ConfigTabAdmin::OpenTab", VerbosityLevel.Info, false);
            ToolConfigPanel.Instance.ClearPanel();
            // Registering CloseTab here means that closing the panel from its own control also
            // clears ActiveTab.
            ToolConfigPanel.Instance.SetCloseCallback(CloseTab);
            ActiveTab = instigator;
        }

        /// <summary>
        /// Closes the tool panel through the editor interface, then forgets the active tab.
        /// </summary>
        protected override void CloseTab()
        {

            EditorInterface.Instance.ToolAdmin.CloseToolPanel();
            ActiveTab = null;
        }
    }

    public partial class AccountConfigTab : BaseConfigTab
    {
        private static AccountConfigTab _inst;

        public static AccountConfigTab Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<AccountConfigTab>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(AccountConfigTab).ToString()).AddComponent<AccountConfigTab>();
                }
                return _inst;
            }

        }

        /// <summary>
        /// Unlike Instance, this neither searches nor creates. It is true only once Instance has
        /// cached a component that Unity still treats as existing.
        /// </summary>
        public static bool GetHasInstance()
        {
            return (_inst != null);
        }

        /// <summary>
        /// Chooses between the two screens by the login state at spawn time. Logging in or out
        /// afterwards does not rebuild the screen by itself.
        /// </summary>
        protected override void SpawnTab()
        {
            if (Account.GetIsLoggedIn())
                ShowScreen_LoggedIn();
            else
                ShowScreen_LoggedOut();
        }

        private void OpenProfileLink()
        {
            StartCoroutine(Account.OpenAccountLink("/profile", null));
        }

        /// <summary>
        /// The account logged in, its profile on the portal, and logging out.
        /// </summary>
        protected void ShowScreen_LoggedIn()
        {
            ListPanelSpawner spawner = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content);
            spawner.AddTitle(Account.GetLoggedInUserFirstName() + " " + Account.GetLoggedInUserLastName());
            spawner.AddText(Account.GetLoggedInUserMail());
            // Public users get no profile button, only the logout button.
            if (!Account.GetIsPublicUser())
            {
                spawner.AddButton("\uF007", "Profil bearbeiten", OpenProfileLink);
            }
            spawner.AddButton("\uF08B", "abmelden", AppLoginInterface.Instance.OnClickLogout);
        }

        /// <summary>
        /// Nobody is logged in: logging in, or registering.
        /// </summary>
        protected void ShowScreen_LoggedOut()
        {
            ListPanelSpawner spawner = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content);
            spawner.AddText("Sie sind nicht angemeldet.\n");
            spawner.AddButton("\uF090", "anmelden", AppLoginInterface.Instance.OpenAccountPanel);
            spawner.AddButton("\uF234", "Kostenlos Registrieren", AppLoginInterface.Instance.OpenRegistration);
        }
    }

    /// <summary>
    /// Lists the focused project's model layers under their group titles, one toggle per layer. A
    /// click toggles the layer and rebuilds the list.
    /// </summary>
    public class LayerConfigTab : BaseConfigTab
    {
        private static LayerConfigTab _inst;

        /// <summary>
        /// Map each spawned toggle's button id to the layer it controls and to the button itself.
        /// Both are emptied before every rebuild, so ids from old buttons do not linger.
        /// </summary>
        private IdDictionary<ButtonId, Id<ConnectionId>> ButtonAssignments = new IdDictionary<ButtonId, Id<ConnectionId>>();
        private IdDictionary<ButtonId, ListButton> Buttons = new IdDictionary<ButtonId, ListButton>();

        public static LayerConfigTab Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<LayerConfigTab>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(LayerConfigTab).ToString()).AddComponent<LayerConfigTab>();
                }
                return _inst;
            }

        }

        protected Quamelor.ArchDALMERA.Project.ProjectController GetProjectController()
        {
            return Quamelor.ArchDALMERA.Project.ProjectFocus.Instance.GetFocussedProject().GetProjectController();
        }

        protected LayerToggler GetLayerToggler()
        {
            return GetProjectController().LayerToggler;
        }

        protected ProjectDatabase GetProjectDatabase()
        {
            return GetProjectController().GetProjectDatabase();
        }

        /// <summary>
        /// Needs a focused project, because the project accessors chain through it without checks.
        /// Every layer in the grouped lists must also have an entry in the layer states, since the
        /// lookup is by indexer.
        /// </summary>
        protected void RefreshList()
        {

            // Clears the spawned list first, so a rebuild replaces the old rows instead of
            // appending to them.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).ClearList();
            ClearStats();
            ProjectDatabase projectDatabase = GetProjectDatabase();
            IdOrderedDictionary<LayerGroupId, List<Id<ConnectionId>>> layersByGroups = GetLayerToggler().GetModelLayersByGroups();
            IdDictionary<ConnectionId, bool> layerStates = GetLayerToggler().GetLayerStates();

            foreach (var layerGroupId in layersByGroups)
            {
                SpawnGroup(projectDatabase, layerGroupId.Key);
                foreach (var layerId in layerGroupId.Value)
                {
                    // Whether a group is linked only picks which pair of glyph strings its toggles
                    // use. The layer's current state comes from the toggler.
                    SpawnLayer(projectDatabase, layerId, projectDatabase.LayerGroups.GetId(layerGroupId.Key).IsLinked, layerStates[layerId]);
                }
            }

        }

        /// <summary>
        /// Looks up the clicked button's layer and flips it, then rebuilds the whole list so that
        /// every toggle reflects the new layer states.
        /// </summary>
        protected void OnButtonClick(Id<ButtonId> id)
        {
            GetLayerToggler().ToggleLayer(ButtonAssignments[id]);
            RefreshList();
        }

        protected override void ClearStats()
        {
            ButtonAssignments.Clear();
            Buttons.Clear();
        }

        protected override void SpawnTab()
        {
            RefreshList();
        }

        protected void SpawnGroup(ProjectDatabase database, Id<LayerGroupId> group)
        {
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddTitle(database.LayerGroups.GetId(group).DisplayName);
        }

        /// <summary>
        /// The layer's display name comes from the Info record that its connection points to.
        /// </summary>
        protected void SpawnLayer(ProjectDatabase database, Id<ConnectionId> layerId, bool isLinked, bool isEnabled)
        {

            ListButton button;
            Id<InfoId> infoId = database.LayerConnections.GetId(layerId).InfoId;
            string name = database.Infos.GetId(infoId).DisplayName;
            if (isLinked)
            {
                button = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddToggle(name, false, "\uF111", "\uF192", null, OnButtonClick);
            } else
            {
                button = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddToggle(name, false, "\uF204", "\uF205", null, OnButtonClick);
            }
            

            // Every toggle is added with false as its second argument, and DeSelect is then called
            // on those whose layer is enabled.
            if (isEnabled)
                button.DeSelect();

            // Registering both maps under the same button id lets OnButtonClick resolve a click to
            // its layer.
            ButtonAssignments.Add(button.GetId(), layerId);
            Buttons.Add(button.GetId(), button);
        }

        /// <summary>
        /// Returns true at the first layer found in any group. For example, groups {G1: [], G2:
        /// [L5]} give true, but groups that are all empty give false. Without a focused project it
        /// returns false before touching the toggler.
        /// </summary>
        public bool GetHasLayers()
        {
            if (!ProjectFocus.Instance.GetHasFocussedProject())
            {
                DBug.Log("No focused Project found! Returns false.", "Quamelor.MilaLin.UI.LayerConfigTab::GetHasLayers", VerbosityLevel.Verbose, false);
                return false;
            }
            IdOrderedDictionary<LayerGroupId, List<Id<ConnectionId>>> layersByGroups = GetLayerToggler().GetModelLayersByGroups();
            foreach (var layerGroupId in layersByGroups)
            {
                foreach (var layerId in layerGroupId.Value)
                {
                    return true;
                }
            }
            return false;
        }
    }



    public class MaterialConfigTab : BaseConfigTab
    {
        private static MaterialConfigTab _inst;

        /// <summary>
        /// Set only by SetUp. SpawnTab refuses to run until it is true.
        /// </summary>
        protected bool IsSetUp;
        
        public static MaterialConfigTab Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<MaterialConfigTab>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(MaterialConfigTab).ToString()).AddComponent<MaterialConfigTab>();
                }
                return _inst;
            }

        }

        /// <summary>
        /// Must be called before the tab is spawned, because it registers the web material browser
        /// with GlobalMaterials.
        /// </summary>
        public void SetUp()
        {
            IsSetUp = true;
            GlobalMaterials.Instance.AddBrowser(WebMaterialBrowser_UI.Instance);
        }

        protected override void ClearStats()
        {
        }

        /// <summary>
        /// Each missing prerequisite logs an error and leaves the panel untouched: SetUp not
        /// called, no focused project, or a project without a painter.
        /// </summary>
        protected override void SpawnTab()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.MaterialConfigTab::SpawnTab", VerbosityLevel.Verbose, false);
            if (!IsSetUp)
            {
                DBug.Log("SetUp not called!", "Quamelor.MilaLin.UI.MaterialConfigTab::SpawnTab", VerbosityLevel.Error, false);
                return;
            }

            ClearStats();
            ProjectInstance projectInstance = Quamelor.ArchDALMERA.Project.ProjectFocus.Instance.GetFocussedProject();
            if (projectInstance == null)
            {
                DBug.Log("No focused Project found!", "Quamelor.MilaLin.UI.MaterialConfigTab::SpawnTab", VerbosityLevel.Error, false);
                return;
            }
            ProjectPainter projectPainter = projectInstance.GetProjectController().ProjectPainter;
            if (projectPainter == null)
            {
                DBug.Log("Painter not found!", "Quamelor.MilaLin.UI.MaterialConfigTab::SpawnTab", VerbosityLevel.Error, false);
                return;
            }

            // Points the material assigner at the tool config panel before opening it with the
            // painter's assigner and selector.
            MaterialAssigner_UI.Instance.SetUp(EditorInterface.Instance.ToolAdmin.ToolConfigPanel);
            MaterialAssigner_UI.Instance.Open(projectPainter.GetAssigner(), projectPainter.GetSelector());
        }

        /// <summary>
        /// Only checks that a project is focused. It does not check whether that project has a
        /// painter, which SpawnTab also requires.
        /// </summary>
        public bool GetMaterialsAreConfigurable()
        {
            if (!ProjectFocus.Instance.GetHasFocussedProject())
            {
                DBug.Log("No focused Project found! Returns false.", "Quamelor.MilaLin.UI.MaterialConfigTab::GetMaterialsAreConfigurable", VerbosityLevel.Verbose, false);
                return false;
            }
            return true;
        }
    }
}
