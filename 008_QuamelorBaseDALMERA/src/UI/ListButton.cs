using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// One button of a list: an icon and a label on a Button, or on a Toggle for a toggle row. A
	/// click calls its callback, then OnClickDelegate with its id (a toggle also calls its select
	/// callback). Selecting it shows the selected icon.
	/// </summary>
	public class ListButton : UIBehaviour
	{
		/// <summary>Given as the selected icon, keeps the icon when selected.</summary>
		public const string SameIcon = "same";

		public ClickButton OnClickDelegate;

		protected Raise Callback;
		protected SelectButton SelectCallback;

		protected Id<ButtonId> Id = Id<ButtonId>.Empty;
		protected Button Button;
		protected Toggle Toggle;
		protected Text IconText;
		protected Text LabelText;
		protected string Icon = "";
		protected string IconSelected = "";
		protected bool IsSelected;

		//  ACCESS

		public Id<ButtonId> GetId()
		{
			return Id;
		}

		public Button GetButton()
		{
			EnsureParts();
			return Button;
		}

		public bool GetIsSelected()
		{
			return IsSelected;
		}

		//  SETUP

		public void SetUp( Id<ButtonId> id, string icon, string iconSelected, string label, Navigation.Mode navigationMode )
		{
			EnsureParts();
			Id = id;
			Icon = icon ?? "";
			IconSelected = iconSelected == SameIcon ? Icon : ( iconSelected ?? "" );
			LabelText.text = label ?? "";
			Selectable selectable = Toggle != null ? (Selectable)Toggle : Button;
			selectable.navigation = new Navigation { mode = navigationMode };
			// Removed first, so a repeated SetUp wires each event once.
			if( Toggle != null )
			{
				Toggle.onValueChanged.RemoveListener( OnToggle );
				Toggle.onValueChanged.AddListener( OnToggle );
			}
			else
			{
				Button.onClick.RemoveListener( OnClick );
				Button.onClick.AddListener( OnClick );
			}
			ApplyIcon();
		}

		internal void SetCallbacks( Raise callback, ClickButton clickCallback, SelectButton selectCallback = null )
		{
			Callback = callback;
			OnClickDelegate = clickCallback;
			SelectCallback = selectCallback;
		}

		internal void SetFontSize( float fontSize )
		{
			EnsureParts();
			IconText.fontSize = (int)fontSize;
			LabelText.fontSize = (int)fontSize;
		}

		/// <summary>
		/// True selects, false deselects; a toggle row's value follows. Selecting is its owner's
		/// doing (often from within its own click handler), so no callback runs; the second
		/// argument, which callers pass as true, changes nothing.
		/// </summary>
		public void DeSelect( bool select = true, bool silent = true )
		{
			EnsureParts();
			IsSelected = select;
			if( Toggle != null )
			{
				Toggle.SetIsOnWithoutNotify( select );
			}
			ApplyIcon();
		}

		//  EVENTS

		protected void OnClick()
		{
			if( Callback != null )
			{
				Callback();
			}
			if( OnClickDelegate != null )
			{
				OnClickDelegate( Id );
			}
		}

		protected void OnToggle( bool isOn )
		{
			IsSelected = isOn;
			ApplyIcon();
			OnClick();
			if( SelectCallback != null )
			{
				SelectCallback( Id, isOn );
			}
		}

		//  PARTS

		protected void ApplyIcon()
		{
			IconText.text = IsSelected ? IconSelected : Icon;
		}

		/// <summary>
		/// Uses the Button or Toggle and the "Icon" and "Label" texts the object has, and makes
		/// those it lacks.
		/// </summary>
		protected void EnsureParts()
		{
			if( Button == null && Toggle == null )
			{
				Toggle = GetComponent<Toggle>();
				Button = GetComponent<Button>();
				if( Toggle == null && Button == null )
				{
					Button = gameObject.AddComponent<Button>();
				}
			}
			if( IconText == null )
			{
				IconText = GetOrAddText( "Icon" );
			}
			if( LabelText == null )
			{
				LabelText = GetOrAddText( "Label" );
			}
		}

		protected Text GetOrAddText( string childName )
		{
			Transform child = transform.Find( childName );
			if( child == null )
			{
				child = new GameObject( childName ).transform;
				child.SetParent( transform, false );
			}
			return child.GetComponent<Text>() ?? child.gameObject.AddComponent<Text>();
		}
	}
}
