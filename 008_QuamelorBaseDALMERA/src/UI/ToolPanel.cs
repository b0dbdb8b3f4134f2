using System;
using System.Collections;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Spawns the tools of its content into the areas of its target panel, those whose checks
	/// pass (and, under a parent panel, those whose parent is the parent's active tool). A click
	/// makes the tool the active one and runs it; the tools of a child panel follow the active
	/// tool. A click clears the config panel before the tool runs; clearing the active tool, or a
	/// respawn that no longer shows it, clears the config panel.
	/// </summary>
	public class ToolPanel : MonoBehaviour
	{
		public delegate void SetToolSignature( ToolButton tool );

		public SetToolSignature OnActiveToolChange;

		protected ToolPanelContent Content;
		protected BaseListPanel TargetPanel;
		protected BaseListPanel ConfigPanel;
		protected ToolPanel ParentPanel;
		protected ToolButton ActiveTool;
		protected IdDictionary<ButtonId, ToolButton> Tools = new IdDictionary<ButtonId, ToolButton>();
		protected IdDictionary<ButtonId, ListButton> Buttons = new IdDictionary<ButtonId, ListButton>();

		public void SetUp( ToolPanelContent content, BaseListPanel targetPanel, BaseListPanel configPanel, ToolPanel parentPanel )
		{
			Content = content;
			TargetPanel = targetPanel;
			ConfigPanel = configPanel;
			ParentPanel = parentPanel;
			TargetPanel.SetUp();
			if( ParentPanel != null )
			{
				ParentPanel.OnActiveToolChange += OnParentToolChange;
			}
			SpawnTools();
		}

		/// <summary>
		/// Spawns the tools again, so the checks are asked anew.
		/// </summary>
		public IEnumerator RespawnTools()
		{
			SpawnTools();
			yield return null;
		}

		protected void SpawnTools()
		{
			TargetPanel.ClearPanel();
			Tools.Clear();
			Buttons.Clear();
			foreach( var area in Content.GetAreaButtons() )
			{
				foreach( ToolButton tool in area.Value )
				{
					if( !GetIsShown( tool ) )
					{
						continue;
					}
					ListButton button = TargetPanel.GetSpawner( area.Key ).AddButton( tool.Icon, tool.Label, null, OnClickTool );
					Tools.Add( button.GetId(), tool );
					Buttons.Add( button.GetId(), button );
				}
			}
			ApplySelection();
			if( ActiveTool != null && !Tools.Values.Contains( ActiveTool ) )
			{
				ClearActiveTool();
			}
		}

		protected bool GetIsShown( ToolButton tool )
		{
			if( !tool.GetIsVisible() )
			{
				return false;
			}
			if( ParentPanel == null )
			{
				return true;
			}
			return ParentPanel.ActiveTool != null && Array.IndexOf( tool.Parents, ParentPanel.ActiveTool ) >= 0;
		}

		protected void ApplySelection()
		{
			foreach( Id<ButtonId> id in Buttons.Keys )
			{
				Buttons[ id ].DeSelect( Tools[ id ] == ActiveTool || Tools[ id ].GetIsHighlighted(), true );
			}
		}

		protected void OnClickTool( Id<ButtonId> id )
		{
			if( !Tools.ContainsKey( id ) )
			{
				return;
			}
			ToolButton tool = Tools[ id ];
			SetActiveTool( tool );
			if( ConfigPanel != null )
			{
				ConfigPanel.ClearPanel();
			}
			if( tool.Callback != null )
			{
				tool.Callback();
			}
		}

		protected void OnParentToolChange( ToolButton parentTool )
		{
			ActiveTool = null;
			SpawnTools();
		}

		public void SetActiveTool( ToolButton tool )
		{
			if( tool == ActiveTool )
			{
				return;
			}
			ActiveTool = tool;
			ApplySelection();
			if( OnActiveToolChange != null )
			{
				OnActiveToolChange( tool );
			}
		}

		public void ClearActiveTool()
		{
			if( ActiveTool == null )
			{
				return;
			}
			SetActiveTool( null );
			if( ConfigPanel != null )
			{
				ConfigPanel.ClearPanel();
			}
		}
	}
}
