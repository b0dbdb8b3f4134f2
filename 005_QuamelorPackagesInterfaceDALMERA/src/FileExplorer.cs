/*
 * Shows an in-scene file and folder browser and hands the chosen paths to a callback. Open stores
 * the mode, filter and callback, shows the panel and calls TryOpenPath, which sets ActivePath and
 * runs Refresh. Refresh destroys the old entry objects and builds either a top-level list of
 * common paths and drives (empty path) or the folders and then the files of ActivePath. Entry
 * objects call back into TryOpenPath for folders and into OnClickEntry for files, and Confirm or
 * Abort finally invoke the callback, clear the entries and hide the panel. When NativeFileExplorer
 * reports an instance, Open forwards the whole request there instead.
 */
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA
{
    /// <summary>
    /// Needs Panel, Title, EntryParent, InputPath and EntryPrefab assigned in the scene, and every
    /// object built from EntryPrefab must carry a FileExplorerEntry component, since the list code
    /// reads it with GetComponent.
    /// </summary>
    public class FileExplorer : MonoBehaviour
    {
        #region Connections

        [Header("Connections | Interface")]
        public GameObject Panel;
        public Text Title;
        public RectTransform EntryParent;
        public InputField InputPath;

        [Header("Resources")]
        public GameObject EntryPrefab;

        #endregion

        #region Fields & Properties

        /// <summary>
        /// Returns the cached explorer, else the first one found in the scene, else a new
        /// GameObject named after the type with this component added.
        /// </summary>
        public static FileExplorer Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<FileExplorer>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(FileExplorer).ToString()).AddComponent<FileExplorer>();
                }

                return _inst;
            }
        }
        private static FileExplorer _inst;

        /// <summary>
        /// Holds extensions in the form Path.GetExtension returns, with the leading dot. An empty
        /// list lets every file through.
        /// </summary>
        private List<string> FileTypeFilter = new List<string>();
        private ExplorerCallback Callback;
        /// <summary>
        /// Holds the last path whose listing succeeded, and TryOpenPath falls back to it on a
        /// missing or unreadable path. An empty string stands for the top-level list.
        /// </summary>
        private string LastValidPath = "";
        /// <summary>
        /// Holds the folder currently listed. Null or empty shows the top-level list of common
        /// paths and drives.
        /// </summary>
        private string ActivePath = "";
        /// <summary>
        /// Folder and file entries are kept apart so that Confirm and OnClickEntry only walk the
        /// file entries.
        /// </summary>
        private List<FileExplorerEntry> FolderEntries = new List<FileExplorerEntry>();
        private List<FileExplorerEntry> FileEntries = new List<FileExplorerEntry>();
        private ExplorerMode Mode;
        private bool DisplayHiddenFiles;

        #endregion
        #region Methods  - Access

        public static bool GetHasInstance()
        {
            return _inst != null;
        }

        /// <summary>
        /// Each entry's SetUp reads this to decide whether its button is interactable, so Mode must
        /// be set before the list is built, as Open does.
        /// </summary>
        public bool GetAllowSelectingFile()
        {
            return Mode != ExplorerMode.TargetFolder;
        }

        /// <summary>
        /// Both branches start from an empty list. If BuildList throws partway, the Refresh in
        /// TryOpenPath's catch clears the partial entries again.
        /// </summary>
        private void Refresh()
        {
            InputPath.text = ActivePath;
            ClearAllEntries();

            if (string.IsNullOrEmpty(ActivePath))
            {
                BuildTopLevelList();
                return;
            }

            BuildList();
        }

        /// <summary>
        /// Lists folders first and then files, each in the order Directory.GetFileSystemEntries
        /// returns. An unreadable folder throws UnauthorizedAccessException here, which TryOpenPath
        /// catches.
        /// </summary>
        private void BuildList()
        {
            // build folders
            List<string> allPaths = new List<string>(Directory.GetFileSystemEntries(ActivePath));
            List<string> allowedPaths = new List<string>();
            for (int i = 0; i < allPaths.Count; i++)
            {
                FileAttributes attributes = File.GetAttributes(allPaths[i]);
                // Masking out the Directory flag skips plain files in this pass; the file pass
                // below uses the opposite test.
                if (FileAttributes.Directory != (attributes & FileAttributes.Directory))
                {
                    continue;
                }

                // Hidden entries pass only when DisplayHiddenFiles is set.
                bool allow = DisplayHiddenFiles || ((FileAttributes.Hidden & attributes) != FileAttributes.Hidden);
                if (allow)
                {
                    allowedPaths.Add(allPaths[i]);
                }
            }

            for (int i = 0; i < allowedPaths.Count; i++)
            {
                AddEntry(allowedPaths[i], true);
            }

            // build files
            if (Mode != ExplorerMode.TargetFolder)
            {
                List<string> allowedFilePaths = new List<string>();
                for (int i = 0; i < allPaths.Count; i++)
                {

                    FileAttributes attributes = File.GetAttributes(allPaths[i]);
                    if (FileAttributes.Directory == (attributes & FileAttributes.Directory))
                    {
                        continue;
                    }

                    bool allow = DisplayHiddenFiles || ((FileAttributes.Hidden & attributes) != FileAttributes.Hidden);
                    if (!allow)
                    {
                        continue;
                    }

                    // The extension match is exact and case-sensitive. With filter {".png"},
                    // "a.png" passes, while "a.PNG" and "a" (extension "") do not.
                    bool filter = FileTypeFilter.Count <= 0 || FileTypeFilter.Contains(Path.GetExtension(allPaths[i]));
                    if (filter)
                    {
                        allowedFilePaths.Add(allPaths[i]);
                    }
                }

                for (int i = 0; i < allowedFilePaths.Count; i++)
                {
                    AddEntry(allowedFilePaths[i], false);
                }
            }
        }

        /// <summary>
        /// An empty iconOverride lets the entry pick its own icon from its folder flag or file
        /// type.
        /// </summary>
        private void AddEntry(string path, bool isDirectory, string iconOverride = "")
        {
            GameObject newEntry = Instantiate(EntryPrefab, EntryParent);
            List<FileExplorerEntry> entries = isDirectory ? FolderEntries : FileEntries;
            entries.Add(newEntry.GetComponent<FileExplorerEntry>());
            entries[entries.Count - 1].SetUp(this, path, isDirectory, iconOverride);
        }

        private void ClearAllEntries()
        {
            ClearEntries(ref FolderEntries);
            ClearEntries(ref FileEntries);
        }

        private void BuildTopLevelList()
        {
            BuildQuickAccessList();
            BuildDriveList();
        }

        /// <summary>
        /// Each common system path becomes a folder entry with the icon its PathData supplies.
        /// </summary>
        private void BuildQuickAccessList()
        {
            List<Quamelor.BaseDALMERA.PathData> pathData = Quamelor.BaseDALMERA.PathsSystem.GetCommonSystemPaths();
            for (int i = 0; i < pathData.Count; i++)
            {
                GameObject newObject = Instantiate(EntryPrefab, EntryParent);
                FolderEntries.Add(newObject.GetComponent<FileExplorerEntry>());
                FolderEntries[FolderEntries.Count - 1].SetUp(this, pathData[i].Path, true, pathData[i].Icon);
            }
        }

        private void BuildDriveList()
        {
            // Each logical drive root is listed as a folder with the drive icon.
            string[] drives = Directory.GetLogicalDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                GameObject newObject = Instantiate(EntryPrefab, EntryParent);
                FolderEntries.Add(newObject.GetComponent<FileExplorerEntry>());
                FolderEntries[FolderEntries.Count - 1].SetUp(this, drives[i], true, FontAwesome.Drive);
            }
        }
        #endregion
        #region Methods  - Buttons & Interface Communication

        public void OnClickUp()
        {
            MoveUp();
        }

        public void OnClickGoTo()
        {
            TryOpenPath(InputPath.text);
        }

        public void OnCLickOk()
        {
            Confirm();
        }

        public void OnCLickClose()
        {
            Abort();
        }

        public void OnInputEndPath()
        {
            TryOpenPath(InputPath.text);
        }

        /// <summary>
        /// In OneFile mode all files are deselected before the toggle. Clicking the already
        /// selected file therefore deselects it and toggles it back on, so it stays selected, while
        /// clicking another file moves the selection. In TargetFolder mode nothing is toggled.
        /// </summary>
        public void OnClickEntry(FileExplorerEntry entryClicked)
        {
            if (Mode == ExplorerMode.OneFile)
            {
                for (int i = 0; i < FileEntries.Count; i++)
                {
                    FileEntries[i].DeSelect(false);
                }
            }

            if (Mode != ExplorerMode.TargetFolder)
            {
                entryClicked.ToggleSelect();
            }
        }
        #endregion
        #region Methods  - Misc

        /// <summary>
        /// Builds the result by mode. TargetFolder yields the current folder, which is an empty
        /// string while on the top-level list; the other modes yield the selected file paths.
        /// </summary>
        private void Confirm()
        {
            List<string> selectedPaths = new List<string>();
            switch (Mode)
            {
                case ExplorerMode.TargetFolder:
                    selectedPaths.Add(ActivePath);
                    break;

                case ExplorerMode.OneFile:
                case ExplorerMode.MultipleFiles:
                default:
                    for (int i = 0; i < FileEntries.Count; i++)
                    {
                        if (FileEntries[i].GetIsSelected())
                        {
                            selectedPaths.Add(FileEntries[i].GetPath());
                        }
                    }
                    break;
            }

            // With nothing selected, MultipleFiles returns every listed file; for example, three
            // visible files and no selection yield all three paths. OneFile and TargetFolder
            // return the list unchanged.
            if (selectedPaths.Count == 0)
            {
                switch (Mode)
                {
                    case ExplorerMode.MultipleFiles:
                        for (int i = 0; i < FileEntries.Count; i++)
                        {
                            selectedPaths.Add(FileEntries[i].GetPath());
                        }
                        break;

                    case ExplorerMode.TargetFolder:
                    case ExplorerMode.OneFile:
                    default:
                        // select none in that case
                        break;
                }
            }

            // The callback runs before the entries are cleared and the panel is hidden.
            if (Callback != null)
            {
                Callback(selectedPaths);
            }
            ClearAllEntries();
            Panel.SetActive(false);
        }

        /// <summary>
        /// Destroy removes the objects at the end of the frame, but the list is emptied at once, so
        /// newly built entries never mix with old ones.
        /// </summary>
        private void ClearEntries(ref List<FileExplorerEntry> entries)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                Destroy(entries[i].gameObject);
            }
            entries.Clear();
        }

        /// <summary>
        /// On the top-level list this only rebuilds that list. At a root folder, whose
        /// DirectoryInfo.Parent is null, it switches to the top-level list. Otherwise it opens the
        /// parent through TryOpenPath with its fallbacks.
        /// </summary>
        private void MoveUp()
        {
            if (string.IsNullOrEmpty(ActivePath))
            {
                Refresh();
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(ActivePath);
            if (dirInfo.Parent == null)
            {
                ActivePath = null;
                Refresh();
                return;
            }

            TryOpenPath(Directory.GetParent(ActivePath).FullName);
        }

        /// <summary>
        /// Creates one FileInfo per path in input order, without checking that the files exist.
        /// </summary>
        public static List<FileInfo> PathsToFileInfo(List<string> paths)
        {
            List<FileInfo> infos = new List<FileInfo>();
            for (int i = 0; i < paths.Count; i++)
            {
                infos.Add(new FileInfo(paths[i]));
            }
            return infos;
        }

        /// <summary>
        /// Uses only the first path, which is the single one TargetFolder mode yields. Returns null
        /// for a null or empty list.
        /// </summary>
        public static DirectoryInfo PathToDirectoryInfo(List<string> paths)
        {
            if (paths != null && paths.Count > 0)
            {
                return new DirectoryInfo(paths[0]);
            }
            return null;
        }

        /// <summary>
        /// Callback, Mode, the hidden flag and the filter are set before TryOpenPath builds the
        /// entries that read them. An empty title picks a fixed default per mode. The default
        /// startPath "" fails Directory.Exists and falls back to LastValidPath, which starts empty,
        /// so a first Open shows the top-level list.
        /// </summary>
        public void Open(ExplorerMode mode, ExplorerCallback callback, string startPath = "", string[] fileTypeFilter = null, string title = "", bool displayHiddenFiles = false)
        {
            if (NativeFileExplorer.GetHasInstance())
            {
                NativeFileExplorer.Instance.Open(mode, callback, startPath, fileTypeFilter, title, displayHiddenFiles);
                return;
            }

            Callback = callback;
            Mode = mode;
            DisplayHiddenFiles = displayHiddenFiles;

            if (fileTypeFilter == null || fileTypeFilter.Length == 0)
            {
                FileTypeFilter = new List<string>();
            }
            else
            {
                FileTypeFilter = new List<string>(fileTypeFilter);
            }

            if (!string.IsNullOrEmpty(title))
            {
                Title.text = title;
            }
            else
            {
                switch (Mode)
                {
                    case ExplorerMode.TargetFolder:
                        Title.text = "Ordner wählen";
                        break;
                    case ExplorerMode.OneFile:
                        Title.text = "Datei wählen";
                        break;
                    case ExplorerMode.MultipleFiles:
                        Title.text = "Dateien wählen";
                        break;
                    default:
                        Title.text = "File Explorer";
                        break;
                }
            }
            Panel.SetActive(true);
            TryOpenPath(startPath);
        }

        /// <summary>
        /// Cancelling reports an empty list, the same result Confirm gives in OneFile mode with no
        /// selection.
        /// </summary>
        public void Abort()
        {
            if (Callback != null)
            {
                Callback(new List<string>());
            }
            ClearAllEntries();
            Panel.SetActive(false);
        }

        /// <summary>
        /// A missing path keeps the last valid folder instead of failing.
        /// </summary>
        public void TryOpenPath(string path)
        {
            if (Directory.Exists(path))
            {
                ActivePath = path;
            }
            else
            {
                ActivePath = LastValidPath;
            }

            try
            {
                Refresh();
                LastValidPath = ActivePath;
            }
            catch (UnauthorizedAccessException)
            {
                // If the unreadable path is already the last valid one, the top-level list is
                // shown; otherwise the explorer returns to LastValidPath. For example, from
                // readable folder A, opening unreadable B sets ActivePath to B, the listing
                // throws, and A is listed again.
                ActivePath = ActivePath == LastValidPath ? "" : LastValidPath;
                Refresh();
            }
        }
        #endregion
    }
}
