/*
 * One row in FileExplorer's list that holds a path and a folder flag and shows an icon and a name
 * through ListButton. On click it either opens its folder in the explorer or passes itself to
 * OnClickEntry for selection. SetUp must run before any click, since it stores the explorer.
 */
using Quamelor.BaseDALMERA.UI;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class FileExplorerEntry : MonoBehaviour
    {
        #region Connections

        [Header("Connections")]
        public ListButton ListButton;
        public Button Button;

        #endregion

        #region Fields

        private FileExplorer Explorer;
        private string ContentPath = "";
        private bool IsDirectory;
        private bool IsSelected;
        #endregion
        #region Methods  - Access & Set Up

        public bool GetIsSelected()
        {
            return IsSelected;
        }

        public string GetPath()
        {
            return ContentPath;
        }

        public void SetUp(FileExplorer explorer, string contentPath, bool isDirectory, string iconOverride = "")
        {
            Explorer = explorer;
            ContentPath = contentPath;
            IsDirectory = isDirectory;
            // Folder rows stay clickable in every mode, while file rows are disabled in
            // TargetFolder mode.
            Button.interactable = IsDirectory || Explorer.GetAllowSelectingFile();
            string icon = iconOverride;
            if (string.IsNullOrEmpty(icon))
            {
                // Without an override, folders use a fixed glyph and files get an icon that
                // FontAwesome.GetFileType picks from their path.
                icon = IsDirectory ? "\uF07B" : FontAwesome.GetFileType(contentPath);
            }
            // DirectoryInfo.Name also gives the last path segment for files, and the whole root
            // for a drive.
            ListButton.SetUp(Quamelor.BaseDALMERA.Data.Id<ButtonId>.Empty, icon, "same", new DirectoryInfo(contentPath).Name, UnityEngine.UI.Navigation.Mode.Automatic);
        }

        public void OnButtonClick()
        {
            if (IsDirectory)
            {
                Explorer.TryOpenPath(ContentPath);
            }
            else
            {
                Explorer.OnClickEntry(this);
            }
        }

        #endregion

        #region Methods - Management

        public void ToggleSelect()
        {
            DeSelect(!IsSelected);
        }

        /// <summary>
        /// Sets the selection to the argument, so false deselects and true selects, and the
        /// ListButton mirrors the new state.
        /// </summary>
        public void DeSelect(bool select)
        {
            IsSelected = select;
            ListButton.DeSelect(IsSelected);
        }
        #endregion
    }
}
