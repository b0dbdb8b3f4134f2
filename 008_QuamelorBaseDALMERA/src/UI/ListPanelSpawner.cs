using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Fills one area of a list panel: each Add makes an entry object under this one, with the UI
	/// components it needs, and wires them to the callbacks given. ClearList removes every entry.
	/// </summary>
	public abstract class ListPanelSpawner : UIBehaviour
	{
		public const float DefaultFontSize = 19f;

		private static long NextButtonId;

		/// <summary>Called after each entry that is added.</summary>
		public Raise OnElementAddedDelegate;

		/// <summary>The panel whose close callback an Exit navigation button calls.</summary>
		public BaseListPanel Panel { get; set; }

		protected readonly List<GameObject> Entries = new List<GameObject>();

		//  ACCESS

		public int GetEntryCount()
		{
			return Entries.Count;
		}

		protected static Id<ButtonId> NewButtonId()
		{
			return new Id<ButtonId>( NextButtonId++ );
		}

		//  ENTRIES

		protected GameObject NewEntry( string entryName )
		{
			GameObject entry = new GameObject( entryName );
			entry.AddComponent<RectTransform>();
			entry.transform.SetParent( transform, false );
			Entries.Add( entry );
			return entry;
		}

		protected void ElementAdded()
		{
			if( OnElementAddedDelegate != null )
			{
				OnElementAddedDelegate();
			}
		}

		protected ListDisplay AddDisplay( string entryName, string text, float fontSize, FontStyle fontStyle )
		{
			ListDisplay display = NewEntry( entryName ).AddComponent<ListDisplay>();
			display.SetUp( text, fontSize, fontStyle );
			ElementAdded();
			return display;
		}

		public ListDisplay AddText( string text, float fontSize = 0f, float height = 0f )
		{
			ListDisplay display = AddDisplay( "Text", text, fontSize > 0f ? fontSize : DefaultFontSize, FontStyle.Normal );
			if( height > 0f )
			{
				RectTransform rect = display.GetComponent<RectTransform>();
				rect.sizeDelta = new Vector2( rect.sizeDelta.x, height );
			}
			return display;
		}

		public ListDisplay AddTitle( string title )
		{
			return AddDisplay( "Title", title, 24f, FontStyle.Bold );
		}

		public ListDisplay AddIcon( string icon )
		{
			return AddDisplay( "Icon", icon, 40f, FontStyle.Normal );
		}

		public ListDisplay AddPlaceholderText( string text )
		{
			return AddDisplay( "Placeholder", text, DefaultFontSize, FontStyle.Italic );
		}

		public void AddSpacer()
		{
			NewEntry( "Spacer" );
			ElementAdded();
		}

		public void AddDivider()
		{
			NewEntry( "Divider" ).AddComponent<Image>();
			ElementAdded();
		}

		public ListButton AddButton( string icon, string label, Raise callback = null, ClickButton clickCallback = null, float indent = 0f, float fontSize = DefaultFontSize, bool selected = false, Navigation.Mode navigationMode = Navigation.Mode.Automatic, GameObject prefab = null )
		{
			GameObject entry;
			if( prefab != null )
			{
				entry = Instantiate( prefab, transform );
				entry.name = "Button";
				Entries.Add( entry );
			}
			else
			{
				entry = NewEntry( "Button" );
			}
			RectTransform rect = entry.GetComponent<RectTransform>();
			if( rect != null )
			{
				rect.anchoredPosition = new Vector2( indent, 0f );
			}
			ListButton button = entry.GetComponent<ListButton>() ?? entry.AddComponent<ListButton>();
			button.SetUp( NewButtonId(), icon, ListButton.SameIcon, label, navigationMode );
			button.SetCallbacks( callback, clickCallback );
			button.SetFontSize( fontSize );
			button.DeSelect( selected, true );
			ElementAdded();
			return button;
		}

		/// <summary>
		/// A row that is selected or not: clicking flips it and calls the callbacks, the select
		/// callback with the new state. The icon shows its state.
		/// </summary>
		public ListButton AddToggle( string label, bool isSelected, string iconOff, string iconOn, Raise callback = null, ClickButton clickCallback = null, SelectButton selectCallback = null )
		{
			GameObject entry = NewEntry( "Toggle" );
			entry.AddComponent<Toggle>();
			ListButton button = entry.AddComponent<ListButton>();
			button.SetUp( NewButtonId(), iconOff, iconOn, label, Navigation.Mode.Automatic );
			button.DeSelect( isSelected, true );
			button.SetCallbacks( callback, clickCallback, selectCallback );
			ElementAdded();
			return button;
		}

		/// <summary>
		/// An input field: onChange gets each change, onSubmit the text when editing ends.
		/// </summary>
		public ListInputField AddInputField( string placeholder, string text, bool multiline, InputField.ContentType contentType = InputField.ContentType.Standard, SetString setOnChange = null, SetString setOnSubmit = null )
		{
			ListInputField field = NewEntry( "InputField" ).AddComponent<ListInputField>();
			field.SetUp( placeholder, text, multiline, contentType );
			if( setOnChange != null )
			{
				field.InputField.onValueChanged.AddListener( value => setOnChange( value ) );
			}
			if( setOnSubmit != null )
			{
				field.InputField.onEndEdit.AddListener( value => setOnSubmit( value ) );
			}
			ElementAdded();
			return field;
		}

		public ListDialogNavigation AddNavigation( DialogNavigationType navigationType, Raise callbackPositive = null, Raise callbackNegative = null, bool positiveEnabled = true, Navigation.Mode navigationMode = Navigation.Mode.Automatic )
		{
			ListDialogNavigation navigation = NewEntry( "Navigation" ).AddComponent<ListDialogNavigation>();
			Raise close = null;
			if( Panel != null )
			{
				close = Panel.OnClickClose;
			}
			navigation.SetUp( navigationType, callbackPositive, callbackNegative, positiveEnabled, navigationMode, close );
			ElementAdded();
			return navigation;
		}

		/// <summary>
		/// Page buttons: back, one button a page and forward. The callback gets the zero-based
		/// page clicked; the current page and the ends that lead nowhere are disabled.
		/// </summary>
		public GameObject AddPagination( int currentPage, int pageCount, SetInt callback )
		{
			GameObject entry = NewEntry( "Pagination" );
			AddPageButton( entry, "Previous", "\uF053", currentPage - 1, pageCount, currentPage, callback );
			for( int page = 0; page < pageCount; page++ )
			{
				AddPageButton( entry, "Page", ( page + 1 ).ToString(), page, pageCount, currentPage, callback );
			}
			AddPageButton( entry, "Next", "\uF054", currentPage + 1, pageCount, currentPage, callback );
			ElementAdded();
			return entry;
		}

		protected void AddPageButton( GameObject parent, string buttonName, string label, int page, int pageCount, int currentPage, SetInt callback )
		{
			GameObject child = new GameObject( buttonName );
			child.AddComponent<RectTransform>();
			child.transform.SetParent( parent.transform, false );
			Button button = child.AddComponent<Button>();
			GameObject text = new GameObject( "Label" );
			text.transform.SetParent( child.transform, false );
			text.AddComponent<Text>().text = label;
			button.interactable = page >= 0 && page < pageCount && page != currentPage && callback != null;
			button.onClick.AddListener( () => callback( page ) );
		}

		//  CLEARING

		public void ClearList()
		{
			foreach( GameObject entry in Entries )
			{
				RemoveObject( entry );
			}
			Entries.Clear();
		}

		/// <summary>
		/// Hidden at once and destroyed at the end of the frame.
		/// </summary>
		protected static void RemoveObject( GameObject entry )
		{
			if( entry == null )
			{
				return;
			}
			entry.SetActive( false );
			Destroy( entry );
		}

		public IEnumerator RefreshLayoutGroup()
		{
			yield return new WaitForEndOfFrame();
			LayoutRebuilder.ForceRebuildLayoutImmediate( GetComponent<RectTransform>() );
		}
	}
}
