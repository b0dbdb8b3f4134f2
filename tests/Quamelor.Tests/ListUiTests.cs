using System;
using System.Collections.Generic;
using System.Linq;
using Prirevo;
using Prirevo.UI;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ListUiTests
	{
		// D2: a dialog shows its lists, its right column slides in, its navigation and close button
		// call back; a tool panel shows what is added to it.
		[Fact]
		public void DialogAndToolPanelDrawListsAndCallBack()
		{
			using (new TestScene())
			{
				List<string> calls = new List<string>();
				PanelUserFeedback dialog = PanelUserFeedback.Instance;
				dialog.SetUp();
				dialog.ClearPanel();
				dialog.ShowPanel("Freigaben", "\uF1D8");
				dialog.GetSpawner(ListPanelAreaType.LIST).AddText("Wer soll Zugang erhalten?");
				dialog.GetSpawner(ListPanelAreaType.NEW_ENTRIES).AddToggle("Öffentlich", false, "", "\uF00C", null, null, (id, on) => calls.Add("public " + on));
				dialog.EndList(DialogNavigationType.NextCancel, () => calls.Add("close"), () => calls.Add("next"), () => calls.Add("cancel"));
				Assert.True(dialog.ConfigTabAnimation.GetIsShown());

				string shown = InterfaceScene.Console("tree", "click Öffentlich", "click weiter", "click abbrechen", "click Close", "tree");
				Assert.Contains("Icon  \"\\uF1D8\"", shown);
				Assert.Contains("Title  \"Freigaben\"", shown);
				Assert.Contains("Toggle  [Toggle on]", shown);
				Assert.Equal(new[] { "public True", "next", "cancel", "close" }, calls);

				ToolConfigPanel.Instance.ClearPanel();
				ToolConfigPanel.Instance.SetCloseCallback(() => calls.Add("tab closed"));
				ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF067", "Neues Projekt", () => calls.Add("new"));
				InterfaceScene.Console("click Neues Projekt", "click ToolConfigPanel/Content/Close");
				Assert.Equal(new[] { "new", "tab closed" }, calls.Skip(4));
			}
		}

		// Page buttons report the zero-based page; Pagination cuts the items of a page.
		[Fact]
		public void PaginationPages()
		{
			Pagination pagination = new Pagination(10, 2, 3, 1);
			Assert.Equal(2, pagination.GetPageCount());
			Assert.True(pagination.GetPaginationIsRequired());
			Assert.Equal(new[] { 6, 7, 8, 9 }, pagination.GetItemsOnPage(Enumerable.Range(0, 10)));
			Assert.False(new Pagination(6, 2, 3, 0).GetPaginationIsRequired());

			using (new TestScene())
			{
				List<int> pages = new List<int>();
				PanelUserFeedback.Instance.GetSpawner().AddPagination(0, 3, pages.Add);
				string shown = InterfaceScene.Console("tree", "click 3", "click Next", "click Previous");
				Assert.Contains("Previous  [Button, disabled]", shown);
				Assert.Equal(new[] { 2, 1 }, pages);
			}
		}

		// Clearing a panel removes its entries, forgets its close callback and hides it; closing
		// a panel without a close callback tells its listeners.
		[Fact]
		public void ClearingAPanelRemovesItsEntries()
		{
			using (new TestScene())
			{
				int closed = 0;
				ToolConfigPanel panel = ToolConfigPanel.Instance;
				panel.OnPanelClose_Delegate += () => closed++;
				panel.SetCloseCallback(() => closed += 10);
				ListPanelSpawner spawner = panel.GetSpawner(ListPanelAreaType.List);
				ListDisplay text = spawner.AddText("Ebene 1");
				spawner.AddButton("\uF0C9", "Ebene 2");
				Assert.True(panel.IsVisible);

				panel.ClearPanel();
				Assert.Equal(0, spawner.GetEntryCount());
				Assert.False(panel.IsVisible);
				EngineLoop.Update();
				Assert.True(text == null);
				Assert.DoesNotContain("Ebene", InterfaceScene.Console("tree"));

				spawner.AddText("Ebene 3");
				panel.OnClickClose();
				Assert.Equal(1, closed);
			}
		}

		// The search field refuses an empty input: the list is cleared, no result is reported.
		[Fact]
		public void SearchRefusesAnEmptyInput()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				ProjectSearchField search = new GameObject("Search").AddComponent<ProjectSearchField>();
				search.SearchInput.onValueChanged.AddListener(value => search.OnType());
				int cleared = 0;
				JSONNode found = null;
				search.SetUp(() => cleared++, result => found = result);

				InterfaceScene.Console("type SearchInput Seeb", "wait 1");
				Assert.Equal("Seeblick", (string)found["Projects"]["1"]["name"]);
				found = null;
				InterfaceScene.Console("type SearchInput", "wait 1");
				Assert.Equal(2, cleared);
				Assert.Null(found);
			}
		}
	}
}
