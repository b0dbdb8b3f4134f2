/*
 * Config tab that, when spawned, adds no list entries and instead opens the editor support window
 * through its singleton.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using UnityEngine.UI;
using static Quamelor.BaseDALMERA.UI.ListButton;
using static UnityEngine.Mathf;

using static Quamelor.MilaLin.Lifecycle.ProjectLifecycle;

namespace Quamelor.MilaLin.UI
{
    public class EditorFaqConfigTab : BaseConfigTab
    {
        private static EditorFaqConfigTab _inst;

        public EditorFaqConfigTab() { }

        public static EditorFaqConfigTab Instance
        {
            // Reuses the cached tab, else the first one found in the scene, else a new GameObject
            // named after the type with this component added; Unity's bool conversion also treats
            // a destroyed tab as missing.
            get { if (!_inst) _inst = FindObjectOfType<EditorFaqConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(EditorFaqConfigTab).ToString()).AddComponent<EditorFaqConfigTab>(); return _inst; }
        }
        /// <summary>
        /// The static field is only set inside the Instance getter, so this stays false until
        /// Instance has been read once, even if a tab already exists in the scene.
        /// </summary>
        public static bool GetHasInstance() { return _inst != null; }



        protected override void SpawnTab()
        {
            EditorSupport.Instance.Open();
        }

    }

}
