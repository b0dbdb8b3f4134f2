/*
 * Config tab that tells the user whether messages are waiting. If there are new ones, it adds a
 * button that opens the message window.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using static UnityEngine.Mathf;

using static Quamelor.MilaLin.Lifecycle.ProjectLifecycle;
using UnityEngine.UI;

namespace Quamelor.MilaLin.UI
{
    public class MessagesConfigTab : BaseConfigTab
    {
        private static MessagesConfigTab _inst;

        public MessagesConfigTab() { }

        public static MessagesConfigTab Instance
        {
            // Resolves the tab from the cache, the scene, or a newly created GameObject, in that
            // order.
            get { if (!_inst) _inst = FindObjectOfType<MessagesConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(MessagesConfigTab).ToString()).AddComponent<MessagesConfigTab>(); return _inst; }
        }
        public static bool GetHasInstance() { return _inst != null; }



        protected override void SpawnTab()
        {
            // Only the new-messages flag decides whether the button appears. The any-messages flag
            // just chooses between the two headings, and without new messages the no-messages text
            // is shown regardless of it.
            if (MessageWindow.Instance.GetHasNewMessages())
            {
                if (MessageWindow.Instance.GetHasAnyMessages()) { ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Sie haben neue Nachrichten!\n"); }
                else { ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Sie haben Nachrichten\n"); }

                ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf06e'.ToString(), "Nachrichten anzeigen", MessageWindow.Instance.Open, null, 0f, 19f, true);
                // Returning here keeps the no-messages text below from being added after the
                // button.
                return;
            }

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Sie haben keine Nachrichten\n");
        }

    }

}
