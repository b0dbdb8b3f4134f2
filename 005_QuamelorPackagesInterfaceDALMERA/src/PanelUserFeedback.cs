/*
 * Feedback dialog built on BaseListCanvas: callers start a list with a title and optional icon,
 * fill its spawner areas, then finish with EndList, which checks the navigation callbacks, adds
 * the navigation row and sets the close callback. A cover tab is briefly animated whenever a
 * visible panel is cleared. The configuration tab slides in the first time an element is added to
 * the config area. A single instance is reached through Instance, which finds or creates it.
 */
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class PanelUserFeedback : BaseListCanvas
    {
        protected static PanelUserFeedback _inst;
        /// <summary>
        /// Hides the base class Instance with one typed to this class. It looks for an existing
        /// component in the scene and, failing that, creates a GameObject named after the type,
        /// caching the result in _inst.
        /// </summary>
        public new static PanelUserFeedback Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<PanelUserFeedback>(); }
                if (!_inst) { _inst = new GameObject(typeof(PanelUserFeedback).ToString()).AddComponent<PanelUserFeedback>(); }
                return _inst;
            }
        }
        /// <summary>
        /// Unlike Instance this never creates an object: it only searches the scene, so it returns
        /// false when no PanelUserFeedback exists.
        /// </summary>
        public static bool GetHasInstance()
        {
            if (!_inst) { _inst = FindObjectOfType<PanelUserFeedback>(); }
            return _inst != null;
        }

        public AnimatedAnchorTab Cover;
        public GameObject CoverDisplay;
        public HorizontalAnimatedTab ConfigTabAnimation;

        [Header("Attributes")]
        public bool DividerOnTop;

        protected void Awake()
        {
            base.Awake();
            // The first element added to the config area's spawner reveals the config tab through
            // TriggerConfigArea.
            ConfigArea.Spawner.OnElementAddedDelegate += TriggerConfigArea;
        }

        public override bool SetUp()
        {
            // When the base setup fails this returns false without touching the tabs; otherwise it
            // prepares both tabs and puts the config tab in its hidden position.
            if (!base.SetUp()) return false;
            Cover.SetUp();
            ConfigTabAnimation.SetUp();
            ConfigTabAnimation.SetTabPosition(false);
            return true;
        }

        protected override void StartList(string title, string icon = "")
        {
            base.StartList(title, icon);
            // The config tab is reset to hidden for each new list, and the icon, when given, is
            // added to the body ahead of the title.
            ConfigTabAnimation.SetTabPosition(false);

            if (!string.IsNullOrEmpty(icon))
                GetSpawner(ListPanelAreaType.Body_Default).AddIcon(icon);

            GetSpawner(ListPanelAreaType.Body_Default).AddTitle(title);
        }

        // This is a special situation,
        // because the Cover has to become visible
        // WAY before the warning takes place
        // (needs to slightly animate even without being visible)
        protected System.Collections.IEnumerator PlayCoverAnimation()
        {
            // The cover is shown and snapped to its open position at once; after three zero-length
            // waits the hide is animated, so the cover slides away from a fully shown state.
            CoverDisplay.gameObject.SetActive(true);
            Cover.SetTabPosition(true);
            yield return new WaitForSeconds(0f);
            yield return new WaitForSeconds(0f);
            yield return new WaitForSeconds(0f);
            Cover.ShowHideTab(false);
        }
        protected void StopCoverAnimation()
        {
            // Only deactivates the display object; the tab position is left as is and is set again
            // by the next PlayCoverAnimation.
            CoverDisplay.gameObject.SetActive(false);
        }

        protected void TriggerConfigArea()
        {
            // IsUsed keeps the show animation from replaying for every added element, so only the
            // first addition made while it is false triggers it.
            if (!ConfigArea.IsUsed)
                ConfigTabAnimation.ShowHideTab(true);
            ConfigArea.IsUsed = true;
        }




        /// <summary>
        /// Only checks and logs warnings; callbacks are compared by delegate equality and nothing
        /// about the dialog is changed. Cases without a rule just break.
        /// </summary>
        public void ValidateNavigationEvents(
            DialogNavigationType navigationType,
            BaseDALMERA.Delegates.Raise callbackClose = null,
            BaseDALMERA.Delegates.Raise callbackNavigationPositive = null,
            BaseDALMERA.Delegates.Raise callbackNavigationNegative = null)
        {
            switch (navigationType)
            {
                case DialogNavigationType.NextCancel:
                    // Two null callbacks also compare equal, so a NextCancel dialog with neither
                    // callback passed logs this warning.
                    if (callbackClose == callbackNavigationPositive)
                        DBug.Log("BAD PRACTICE: Clicking continue should never close a window.", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::ValidateNavigationEvents", VerbosityLevel.Warning);
                    break;
                case DialogNavigationType.CloseNext:
                    if (callbackClose != callbackNavigationPositive)
                        DBug.Log("BAD PRACTICE: Clicking close on the bottom and on the top should do the same!", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::ValidateNavigationEvents", VerbosityLevel.Warning);
                    break;
                case DialogNavigationType.CancelClose:
                case DialogNavigationType.BackOnly:
                case DialogNavigationType.NextOnly:
                    break;
                case DialogNavigationType.PublishLater:
                    break;
                case DialogNavigationType.PublishSettings:
                    break;
                case DialogNavigationType.Return:
                    break;
                case DialogNavigationType.BackNext:
                case DialogNavigationType.NextClose:
                case DialogNavigationType.PrevNext:
                case DialogNavigationType.LoginLater:
                case DialogNavigationType.YesNo:
                case DialogNavigationType.LoginNow:
                    // Applies to every pairing listed above: the negative button must not share
                    // the close callback.
                    if (callbackClose == callbackNavigationNegative)
                        DBug.Log("BAD PRACTICE: The back button should never close a window. There is a close button for that!", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::ValidateNavigationEvents", VerbosityLevel.Warning);
                    break;
                default:
                    break;
            }
        }

        public override void ShowPanel(string title, string icon = "")
        {
            base.ShowPanel(title, icon);
        }
        public void EndList(
            DialogNavigationType navigationType,
            BaseDALMERA.Delegates.Raise callbackClose = null,
            BaseDALMERA.Delegates.Raise callbackNavigationPositive = null,
            BaseDALMERA.Delegates.Raise callbackNavigationNegative = null,
            bool positiveEnabled = true)
        {
            // Validation never stops the build; the navigation row is then added to the body
            // spawner after the list content.
            ValidateNavigationEvents(navigationType, callbackClose, callbackNavigationPositive, callbackNavigationNegative);
            GetSpawner(ListPanelAreaType.Body_Default).AddNavigation(
                navigationType,
                callbackNavigationPositive,
                callbackNavigationNegative,
                positiveEnabled);
            SetCloseCallback(callbackClose);

            // Each area's layout group is refreshed by its own coroutine started on this
            // component.
            foreach (var area in Areas)
                StartCoroutine(area.Value.Spawner.RefreshLayoutGroup());
        }
        public override void ClearPanel()
        {
            // Read before base.ClearPanel so the cover plays only if the panel was visible before
            // clearing.
            bool wasVisible = ControlledCanvas.IsVisible;
            base.ClearPanel();
            if (wasVisible)
            {
                StartCoroutine(PlayCoverAnimation());
            }
            ConfigTabAnimation.ShowHideTab(false, false, true);
        }

        public void MarkAsWarning()
        {
            ControlledCanvas.MarkAsWarning();
        }

        /// <summary>
        /// Returns a user-facing phrase telling where an area sits; Header_Default and any area not
        /// listed share the fallback phrase.
        /// </summary>
        public override string GetAreaLocationDescription(ListPanelAreaType subPanel)
        {
            switch (subPanel)
            {
                case ListPanelAreaType.Body_Default:
                    return "in der Mitte";
                case ListPanelAreaType.Body_Right:
                    return "rechts";
                case ListPanelAreaType.Header_Default:
                default:
                    return "in diesem Fenster";
            }
        }
    }
}
