/*
 * Editor FAQ panel kept as a singleton. Awake sets the title and calls the base SetUp with the
 * tool config panel. AddQuestion maps a question index to an entry, and only index 0 registers
 * one. That entry's screen writes an explanatory text and a file-format list into the header area
 * of the user feedback panel.
 */
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.MilaLin.UI
{
    public class EditorSupport : FaqPanel
    {
        private static EditorSupport _inst;
        public static EditorSupport Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<EditorSupport>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(EditorSupport).ToString()).AddComponent<EditorSupport>();
                }

                return _inst;
            }
        }

        public static bool GetHasInstance() 
            => !(!_inst);

        protected void Awake() {
            Title = "Editor FAQ";

            SetUp(ToolConfigPanel.Instance);
        }

        protected override void AddQuestion(int questionIndex) {
            // Indices 1 to 3, and any other value, add no question.
            switch (questionIndex) { 
                case 0 :
                    // Pairs the screen method with the question text shown for it.
                    AddQuestion(ShowScreen_FileFormats, "Welche Formate werden unterstützt?");
                    break;
                case 1 :
                    break;
                case 2 :
                    break;
                case 3 :
                    break;
                default:
                    break;
            }
        }

        // Show Screens

        protected void ShowScreen_FileFormats ()
        {
            PanelUserFeedback
                .Instance
                .GetSpawner(ListPanelAreaType.HeaderMain)
                .AddText("\nDerzeit unterstützen wir folgende Formate:\n");

            // Passed as both the original and the current value, so the field starts unchanged; no
            // set delegate is given.
            string supportedFileTypes = "fbx, jpg, png";
            PanelUserFeedback
                .Instance
                .GetSpawner(ListPanelAreaType.HeaderMain)
                .AddInputField(
                    original: supportedFileTypes,
                    currentValue: supportedFileTypes,
                    setDelegate: null);
        }
    }
}
