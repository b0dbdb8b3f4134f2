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

		//  GRIDS AND DROPDOWNS

		protected GameObject Grid;
		private static long NextDropdownId;

		/// <summary>
		/// A text cloned from a template when one is given.
		/// </summary>
		public ListDisplay AddText( string text, float fontSize, float height, GameObject prefab )
		{
			if( prefab == null )
			{
				return AddText( text, fontSize, height );
			}
			GameObject entry = Instantiate( prefab, transform );
			entry.name = "Text";
			Entries.Add( entry );
			ListDisplay display = entry.GetComponent<ListDisplay>() ?? entry.AddComponent<ListDisplay>();
			display.SetUp( text, fontSize > 0f ? fontSize : DefaultFontSize, FontStyle.Normal );
			ElementAdded();
			return display;
		}

		/// <summary>
		/// Starts a grid: the buttons added "to the grid" from now on are its cells, in rows of the
		/// given number of columns, until another grid starts or the list is cleared.
		/// </summary>
		public void StartGrid( int columnCount, TextAnchor childAlignment = TextAnchor.MiddleCenter, float cellSize = 100f )
		{
			GameObject entry = NewEntry( NumberedName( "Grid", typeof( GridLayoutGroup ) ) );
			GridLayoutGroup grid = entry.AddComponent<GridLayoutGroup>();
			grid.childAlignment = childAlignment;
			grid.cellSize = new Vector2( cellSize, cellSize );
			grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			grid.constraintCount = System.Math.Max( 1, columnCount );
			ElementAdded();
			Grid = entry;
		}

		/// <summary>
		/// A button as the next cell of the grid; without a grid started it is a row of the list.
		/// Without icon and label it is a blank cell.
		/// </summary>
		public ListButton AddButton_ToGrid( string icon = "", string label = "", Raise callback = null, ClickButton clickCallback = null )
		{
			ListButton button = NewCell( "Button", null ).GetComponent<ListButton>();
			button.SetUp( NewButtonId(), icon, ListButton.SameIcon, label, Navigation.Mode.Automatic );
			button.SetCallbacks( callback, clickCallback );
			ElementAdded();
			return button;
		}

		/// <summary>
		/// A button showing a texture as the next cell of the grid, cloned from a template when one
		/// is given. Until it has a texture it shows the icon.
		/// </summary>
		public ListButton AddImageButton_ToGrid( string label, Texture2D texture, string icon, Raise callback = null, ClickButton clickCallback = null, GameObject prefab = null )
		{
			GameObject cell = NewCell( "ImageButton", prefab );
			ListButton button = cell.GetComponent<ListButton>();
			button.SetUp( NewButtonId(), icon, ListButton.SameIcon, label, Navigation.Mode.Automatic );
			button.SetCallbacks( callback, clickCallback );
			( cell.GetComponent<ListDisplay>() ?? cell.AddComponent<ListDisplay>() ).SetTexture( texture );
			ElementAdded();
			return button;
		}

		/// <summary>
		/// A dropdown of the options with the one at the index chosen; choosing another calls the
		/// callback with the dropdown's id and the new index.
		/// </summary>
		public Dropdown AddDropdown( IEnumerable<string> options, int selectedIndex, SelectDropdown callback = null, float width = 0f, Navigation.Mode navigationMode = Navigation.Mode.Automatic )
		{
			GameObject entry = NewEntry( NumberedName( "Dropdown", typeof( Dropdown ) ) );
			if( width > 0f )
			{
				RectTransform rect = entry.GetComponent<RectTransform>();
				rect.sizeDelta = new Vector2( width, rect.sizeDelta.y );
			}
			Dropdown dropdown = entry.AddComponent<Dropdown>();
			GameObject caption = new GameObject( "Label" );
			caption.transform.SetParent( entry.transform, false );
			dropdown.captionText = caption.AddComponent<Text>();
			dropdown.navigation = new Navigation { mode = navigationMode };
			dropdown.AddOptions( new List<string>( options ) );
			dropdown.SetValueWithoutNotify( selectedIndex );
			dropdown.RefreshShownValue();
			Id<DropdownId> id = new Id<DropdownId>( NextDropdownId++ );
			if( callback != null )
			{
				dropdown.onValueChanged.AddListener( index => callback( id, index ) );
			}
			ElementAdded();
			return dropdown;
		}

		/// <summary>
		/// An object for a grid cell: under the grid while one is started, else a row of the list.
		/// It has a ListButton (a Button unless the template brings a Toggle). Cells are named by
		/// their number in the grid ("Button 1", "Button 2"...).
		/// </summary>
		protected GameObject NewCell( string cellName, GameObject prefab )
		{
			bool inGrid = Grid != null && Entries.Contains( Grid );
			Transform parent = inGrid ? Grid.transform : transform;
			GameObject cell;
			if( prefab != null )
			{
				cell = Instantiate( prefab, parent );
			}
			else
			{
				cell = new GameObject();
				cell.AddComponent<RectTransform>();
				cell.transform.SetParent( parent, false );
			}
			cell.name = inGrid ? cellName + " " + Grid.transform.childCount : cellName;
			if( !inGrid )
			{
				Entries.Add( cell );
			}
			if( cell.GetComponent<ListButton>() == null )
			{
				cell.AddComponent<ListButton>();
			}
			return cell;
		}

		/// <summary>
		/// Entries of a kind are told apart by number: the first of a list is "Grid", the next
		/// ones "Grid2", "Grid3"...
		/// </summary>
		protected string NumberedName( string baseName, System.Type kind )
		{
			int count = Entries.FindAll( e => e != null && e.GetComponent( kind ) != null ).Count + 1;
			return count == 1 ? baseName : baseName + count;
		}

		//  IMAGE BUTTONS, TOGGLES BY STATE, VALUE FIELDS

		/// <summary>
		/// A row button that shows a texture beside its label (the icon while there is none).
		/// </summary>
		public ListButton AddImageButton( string label, Texture2D texture, string icon, Raise callback = null, ClickButton clickCallback = null )
		{
			ListButton button = AddButton( icon, label, callback, clickCallback );
			( button.GetComponent<ListDisplay>() ?? button.gameObject.AddComponent<ListDisplay>() ).SetTexture( texture );
			return button;
		}

		/// <summary>
		/// A toggle row by its state: the icon shows the state, a click flips it and calls the
		/// callback with the new state; the object given is shown while the toggle is on.
		/// </summary>
		public ListButton AddToggle( string stateLabel, bool stateValue, string stateIconTrue, string stateIconFalse, SelectButton clickButton, GameObject collidersConfigGameObject )
		{
			ListButton button = AddToggle( stateLabel, stateValue, stateIconFalse, stateIconTrue, null, null, clickButton );
			if( collidersConfigGameObject != null )
			{
				collidersConfigGameObject.SetActive( stateValue );
				button.GetComponent<Toggle>().onValueChanged.AddListener( isOn => collidersConfigGameObject.SetActive( isOn ) );
			}
			return button;
		}

		/// <summary>
		/// An input field that shows the current value (the original one as its placeholder) and
		/// hands each edit to the delegate when editing ends.
		/// </summary>
		public ListInputField AddInputField( string original, string currentValue, SetString setDelegate )
		{
			return AddInputField( original, currentValue, false, InputField.ContentType.Standard, null, setDelegate );
		}
	}
}
