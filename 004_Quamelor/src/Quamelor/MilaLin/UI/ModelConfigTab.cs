/*
 * Config tab that lists one button per model of the focused project and marks the model the viewer
 * currently stands in. SpawnTab clears two id-keyed maps, spawns a button for each model
 * controller and records it in both maps. RefreshSelection then matches the viewer's active model
 * against those maps to highlight its button. Clicking a button highlights it and starts the model
 * toggler's EnterModel coroutine for that button's controller.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using static UnityEngine.Mathf;

namespace Quamelor.MilaLin.UI
{

    public class ModelConfigTab : BaseConfigTab
    {
        private static ModelConfigTab _inst;



        /// <summary>
        /// Maps each spawned button's id to the model controller it enters. It is filled together
        /// with Buttons and emptied by ClearStats.
        /// </summary>
        IdDictionary<ButtonId, ModelController> ButtonAssignments = new IdDictionary<ButtonId, ModelController>();
        /// <summary>
        /// Maps the same button ids to the spawned buttons, so their selection state can be
        /// changed.
        /// </summary>
        IdDictionary<ButtonId, ListButton> Buttons = new IdDictionary<ButtonId, ListButton>();



        public ModelConfigTab() { }
        public static ModelConfigTab Instance
        {
            get
            {
                // Cached tab, else one found in the scene, else a new GameObject with the
                // component added.
                if (!_inst) _inst = FindObjectOfType<ModelConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(ModelConfigTab).ToString()).AddComponent<ModelConfigTab>();
                return _inst;
            }
        }



        /// <summary>
        /// Chains through the focused project without a null check, so a focused project must exist
        /// when this is called.
        /// </summary>
        protected ModelToggler GetModelToggler() { return ProjectFocus.Instance.GetFocussedProject().GetProjectController().ModelToggler; }



        /// <summary>
        /// Brings the highlighted button in line with the viewer's current model node.
        /// </summary>
        protected void RefreshSelection()
        {
            // Every button is deselected first, so after each early return below no button stays
            // highlighted.
            DeselectAllButtons();

            if (ViewerNodeMovement.Instance.GetActiveNodeType() != UiNodeType.Model)
            {
                DBug.Log("ViewerNodeMovement isn't at a Model Node!", "Quamelor.MilaLin.UI.ModelConfigTab::RefreshSelection", VerbosityLevel.Information);
                return;
            }

            var ActiveNode = ViewerNodeMovement.Instance.GetActiveModel();

            if (ActiveNode == null) { DBug.Log("No active Node!", "Quamelor.MilaLin.UI.ModelConfigTab::RefreshSelection", VerbosityLevel.Information); return; }

            // Finds the first button whose controller is the active model. DefaultIfEmpty makes
            // First return Id<ButtonId>.Empty instead of throwing when nothing matches, for
            // example when that model had no info and so got no button.
            var ActiveButtonId = ButtonAssignments.Where(node => node.Value == ActiveNode).Select(node => node.Key).DefaultIfEmpty(Id<ButtonId>.Empty).First();

            if (ActiveButtonId == Id<ButtonId>.Empty)
            {
                DBug.Log("Couldn't find button in List. (" + ActiveButtonId.ToString() + ")", "Quamelor.MilaLin.UI.ModelConfigTab::RefreshSelection", VerbosityLevel.Warning);
                return;
            }

            SelectButton(ActiveButtonId);
        }



        /// <summary>
        /// Highlights the button first, then starts the coroutine on this tab's MonoBehaviour, so
        /// the coroutine stops if this tab's GameObject is deactivated or destroyed.
        /// </summary>
        protected void OnButtonClick(Id<ButtonId> id)
        {
            SelectButton(id);
            StartCoroutine(GetModelToggler().EnterModel(ButtonAssignments[id]));
        }



        /// <summary>
        /// Clears only the two maps; the spawned buttons themselves are not removed here.
        /// </summary>
        protected override void ClearStats()
        {
            ButtonAssignments.Clear();
            Buttons.Clear();
        }
        protected override void SpawnTab()
        {
            // Emptied first, so ids from an earlier spawn cannot be matched or selected.
            ClearStats();

            ProjectInstance Project = ProjectFocus.Instance.GetFocussedProject();

            // Without a focused project the maps stay empty and no buttons are added.
            if (Project == null) { DBug.Log("No focused Project found!", "Quamelor.MilaLin.UI.ModelConfigTab::SpawnTab", VerbosityLevel.Information); return; }

            ProjectDatabase ProjectDatabase = Project.GetProjectController().GetProjectDatabase();
            IdOrderedDictionary<ConnectionId, ModelController> ModelControllers = Project.GetModelControllers();
            // Buttons are added in the order the ordered dictionary yields its controllers.
            foreach (var ModelController in ModelControllers) { SpawnModelButton(ModelController.Value, Project, ProjectDatabase); }

            // Runs after all buttons exist, so the active model's button can be found.
            RefreshSelection();
        }

        protected void SpawnModelButton(ModelController controller, ProjectInstance instance, ProjectDatabase database)
        {
            var InfoId = controller.Connection.InfoId;
            InfoData info = database.Infos[InfoId];

            // A model without info gets no button and no map entry. If that model is active,
            // RefreshSelection logs its warning and nothing is highlighted.
            if (info == null)
            {
                DBug.Log("No info on Model found!", "Quamelor.MilaLin.UI.ModelConfigTab::SpawnModelButton", VerbosityLevel.Information);
                return;
            }

            UnityEngine.Texture2D texture = database.ImageGeometry.GetId(info.ImageId).LoadTexture_Default();
            ListButton Button;
            // With a texture the entry is an image button. Otherwise it is a toggle with two glyph
            // icons, which also receives OnButtonClick as an argument.
            if (texture != null)
            {
                Button = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddImageButton(info.DisplayName, texture, "default");
            }
            else
            {
                Button = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List)
                    .AddToggle(info.DisplayName, false, '\uf111'.ToString(), '\uf192'.ToString(), null, OnButtonClick);
            }

            DBug.Log("Added Button: " + Button.GetId().ToString(), "Quamelor.MilaLin.UI.ModelConfigTab::SpawnModelButton", VerbosityLevel.Debug2);
            // Both maps use the same id, so SelectButton and OnButtonClick can index either one
            // with it.
            ButtonAssignments.Add(Button.GetId(), controller);
            Buttons.Add(Button.GetId(), Button);
            // Subscribed only after the map entries exist, because the handler indexes
            // ButtonAssignments with the clicked id.
            Button.OnClickDelegate += OnButtonClick;
        }



        /// <summary>
        /// Calls DeSelect(false) on every button and then DeSelect(true) on the chosen one, so only
        /// that button is left in the true state.
        /// </summary>
        protected void SelectButton(Id<ButtonId> buttonId)
        {
            ListButton Button = Buttons[buttonId];
            ModelController ModelController = ButtonAssignments[buttonId];

            DeselectAllButtons();

            Button.DeSelect(true);
        }

        protected void DeselectAllButtons()
        {
            foreach (var Button in Buttons) { Button.Value.DeSelect(false); }
        }

        /// <summary>
        /// Returns false without a focused project. Otherwise one controller gives false and two or
        /// more give true.
        /// </summary>
        public bool GetHasMultipleModels()
        {
            ProjectInstance Project = ProjectFocus.Instance.GetFocussedProject();
            if (Project == null) { return false; }

            return Project.GetModelControllers().Count > 1;
        }
    }

}
