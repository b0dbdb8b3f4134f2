/*
 * Lets the user maintain the files in one directory through PanelUserFeedback.
 * OpenUploadFileSelection stores the texts, directory and navigation delegates, then
 * RefreshMainScreen rebuilds the panel from the files found in the directory at that moment. Files
 * picked in FileExplorer are passed with the directory to UploadFile.ReplaceFile, and remove
 * buttons delete their file from disk. After every change the screen is rebuilt and FileButtons is
 * refilled, linking each remove button's id to its file.
 */
using System.Collections.Generic;

using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;
using Quamelor.Packages.InterfaceDALMERA;

namespace Quamelor.Packages.InterfaceDALMERA
{
	public class PanelUploadFiles : MonoBehaviour
	{
		private static PanelUploadFiles _inst;
		public static PanelUploadFiles Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<PanelUploadFiles>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(PanelUploadFiles).ToString()).AddComponent<PanelUploadFiles>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		//--------//

		protected string Title = "";

		protected string Instructions = "";

		protected string PathDirectory = "";

		/// <summary>
		/// Cleared on every refresh, so only buttons from the current rendering resolve to a file.
		/// </summary>
		protected IdDictionary<ButtonId, UploadFile> FileButtons = new IdDictionary<ButtonId, UploadFile>();
		
		protected Quamelor.BaseDALMERA.Delegates.Raise ContinueDelegate;
		protected Quamelor.BaseDALMERA.Delegates.Raise BackDelegate;
		protected Quamelor.BaseDALMERA.Delegates.Raise AbortDelegate;

		//--------//

		protected void RefreshMainScreen()
		{
			PanelUserFeedback.Instance.ClearPanel();
			FileButtons.Clear();

			PanelUserFeedback.Instance.ShowPanel(Title);

			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddText(Instructions);

			UploadFile[] localFiles = GetFiles();
			bool filesExist = localFiles.Length > 0;
			
			// The select button is highlighted only while the directory holds no files.
			AddButton_SelectFiles(!filesExist);
			RenderFileSelection(localFiles);
			
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Backward | DialogNavigationType.Forward | DialogNavigationType.ForwardDisabled | DialogNavigationType.Indicated, AbortDelegate, ContinueDelegate, BackDelegate, filesExist);
		}
		
		protected void OnClickRemoveFile(Id<ButtonId> buttonId)
		{
			// Resolves the clicked button to its UploadFile and deletes it by full path. The
			// refresh then re-reads the directory, so the list reflects the deletion.
			RemoveFile(FileButtons.GetId(buttonId).Info.FullName);
			RefreshMainScreen();
		}
		
		protected void AddButton_SelectFiles(bool highlighted)
		{
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF067", "Dateien wählen", OpenExplorer_Models, null, 0f, ListPanelSpawner.DefaultFontSize, highlighted);
		}
		
		protected void RenderFileSelection(UploadFile[] localFiles)
		{
			if (localFiles.Length == 0)
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Input).AddPlaceholderText("keine Dateien gewählt");
			}
			else
			{
				for (int i = 0; i < localFiles.Length; i++)
				{
					// Example: FileName "model" with Info.Extension ".obj" gives "model.obj (neu)"
					// when IsNew is set, otherwise "model.obj (alt)".
					string text = localFiles[i].FileName + localFiles[i].Info.Extension;
					if (localFiles[i].IsNew)
					{
						text += " (neu)";
					}
					else
					{
						text += " (alt)";
					}
					// The button's id is the key stored in FileButtons, which OnClickRemoveFile
					// later looks up.
					ListButton fileButton = PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Input).AddButton("\uF00D", text, null, OnClickRemoveFile);
					FileButtons.Add(fileButton.GetId(), localFiles[i]);
				}
			}
		}

		//--------//

		protected void OpenExplorer_Models()
		{
			// The callback receives the paths chosen in the explorer and hands them to AddFiles.
			FileExplorer.Instance.Open(Quamelor.BaseDALMERA.UI.ExplorerMode.ChooseFile, delegate(List<string> files)
			{
				AddFiles(files);
			});
		}

		protected void AddFiles(List<string> files)
		{
			Quamelor.BaseDALMERA.Development.DBug.Log("", "Prirevo.ProjectUtil.PanelUploadFile::ReplaceFile");
			foreach (string path in files)
			{
				// Each chosen path goes to ReplaceFile with the target directory, and the screen
				// is refreshed once after the whole list.
				UploadFile.ReplaceFile(PathDirectory, path);
			}
			RefreshMainScreen();
		}
		
		public void OpenUploadFileSelection(string title, string instructions, string pathDirectory, Quamelor.BaseDALMERA.Delegates.Raise continueDelegate, Quamelor.BaseDALMERA.Delegates.Raise backDelegate = null, Quamelor.BaseDALMERA.Delegates.Raise abortDelegate = null)
		{
			Title = title;
			Instructions = instructions;
			PathDirectory = pathDirectory;
			ContinueDelegate = continueDelegate;
			BackDelegate = backDelegate;
			AbortDelegate = abortDelegate;
			
			RefreshMainScreen();
		}

		/// <summary>
		/// Queries the directory on every call; nothing is cached.
		/// </summary>
		public UploadFile[] GetFiles() { return UploadFile.FindFilesInDirectory(PathDirectory); }

		public void RemoveFile(string path)
		{
			// The existence check makes removing an already missing path a no-op.
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}
	}
}
