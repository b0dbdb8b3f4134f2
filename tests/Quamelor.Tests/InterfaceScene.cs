using System.IO;
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Tests
{
	/// <summary>
	/// The parts of the interface scene that no component makes itself (prefabs, inspector wiring),
	/// built as the engine's scene would hold them, and the console that drives it.
	/// </summary>
	public static class InterfaceScene
	{
		/// <summary>Runs the commands through the console and returns what it printed.</summary>
		public static string Console(params string[] commands)
		{
			StringWriter output = new StringWriter();
			new EngineConsole(new StringReader(string.Join("\n", commands)), output).Run();
			return output.ToString();
		}

		/// <summary>A template kept under an inactive root, as a prefab asset is out of the scene.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject assets = new GameObject("Prefabs");
			assets.SetActive(false);
			GameObject prefab = new GameObject(name);
			prefab.AddComponent<RectTransform>();
			prefab.transform.SetParent(assets.transform, false);
			return prefab;
		}

		/// <summary>The explorer with its rows under its panel, its entry prefab and its path field wired.</summary>
		public static FileExplorer FileExplorer()
		{
			FileExplorer explorer = Packages.InterfaceDALMERA.FileExplorer.Instance;
			explorer.Title.transform.SetParent(explorer.Panel.transform, false);
			explorer.InputPath.transform.SetParent(explorer.Panel.transform, false);
			explorer.EntryParent.SetParent(explorer.Panel.transform, false);
			explorer.Panel.SetActive(false);
			explorer.InputPath.onEndEdit.AddListener(delegate(string path) { explorer.OnInputEndPath(); });

			GameObject entry = Prefab("FileExplorerEntry");
			Button button = entry.AddComponent<Button>();
			entry.AddComponent<ListButton>();
			FileExplorerEntry component = entry.AddComponent<FileExplorerEntry>();
			UnityEventTools.AddPersistentListener(button.onClick, component.OnButtonClick);
			Object.Destroy(explorer.EntryPrefab);
			explorer.EntryPrefab = entry;
			return explorer;
		}

		/// <summary>The reminder group with its tab prefab; the style gives success, warning and critical their colours.</summary>
		public static ReminderGroup ReminderGroup(AppStyleVariable style)
		{
			GameObject tab = Prefab("ReminderTab");
			tab.AddComponent<Button>();
			tab.AddComponent<ListButton>();
			ReminderTab reminder = tab.AddComponent<ReminderTab>();
			reminder.ColorSuccess = style.ColorAssignments[0].Type;
			reminder.ColorWarning = style.ColorAssignments[1].Type;
			reminder.ColorCritical = style.ColorAssignments[2].Type;
			ReminderGroup group = Packages.InterfaceDALMERA.ReminderGroup.Instance;
			group.Spawner.EntryPrefab = tab;
			return group;
		}

		public static AppStyleVariable Style()
		{
			AppStyleVariable style = ScriptableObject.CreateInstance<AppStyleVariable>();
			style.ColorAssignments.Add(new ColorAssignment(ScriptableObject.CreateInstance<ColorType>(), Color.green));
			style.ColorAssignments.Add(new ColorAssignment(ScriptableObject.CreateInstance<ColorType>(), Color.yellow));
			style.ColorAssignments.Add(new ColorAssignment(ScriptableObject.CreateInstance<ColorType>(), Color.red));
			return style;
		}
	}
}
