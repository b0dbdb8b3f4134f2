/*
 * Keeps a row of reminder tab buttons spawned from a list spawner. The button id returned when a
 * tab is added maps to its ReminderTab, so callers can later change its state or remove it by id.
 * A single instance is found or created through Instance.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class ReminderGroup : MonoBehaviour
    {
        protected IdDictionary<ButtonId, ReminderTab> Tabs = new IdDictionary<ButtonId, ReminderTab>();

        [Header("Components")]
        public ListSpawner Spawner;

        protected static ReminderGroup _inst;
        public static ReminderGroup Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<ReminderGroup>(); }
                if (!_inst) { _inst = new GameObject(typeof(ReminderGroup).ToString()).AddComponent<ReminderGroup>(); }
                return _inst;
            }
        }
        /// <summary>
        /// Reports only an already cached instance; it does not search the scene.
        /// </summary>
        public static bool GetHasInstance() { return _inst != null; }

        public void ClearLayer()
        {
            Spawner.ClearList();
        }

        public Id<ButtonId> AddTab(string icon, ClickButton clickCallback, ReminderTab.DisplayStates initialState = ReminderTab.DisplayStates.Default)
        {
            // The spawned entry must carry both a ReminderTab and a ListButton; the label is left
            // empty and the id from AddAsButton becomes the key.
            GameObject entry = Spawner.AddEntry();
            ReminderTab tabButton = entry.GetComponent<ReminderTab>();
            tabButton.SetTabState(initialState);

            ListButton buttonView = entry.GetComponent<ListButton>();

            var tabId = Spawner.AddAsButton(buttonView, icon, "", null, clickCallback);
            Tabs[tabId] = tabButton;

            return tabId;
        }
        public void RemoveTab(Id<ButtonId> tabId)
        {
            // Unknown ids are ignored; a known id is dropped from the map even if its tab object
            // was already destroyed.
            if (!Tabs.ContainsKey(tabId)) return;

            ReminderTab tab = Tabs[tabId];
            Tabs.Remove(tabId);
            if (tab == null) return;

            Spawner.RemoveEntry(tab.gameObject);
        }
        public void SetTabState(Id<ButtonId> tabId, ReminderTab.DisplayStates newState)
        {
            // Unknown ids and destroyed tabs are skipped without error.
            if (!Tabs.ContainsKey(tabId) || Tabs[tabId] == null) return;
            Tabs[tabId].SetTabState(newState);
        }
    }
}
