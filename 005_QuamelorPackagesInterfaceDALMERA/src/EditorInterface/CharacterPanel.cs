/*
 * Keeps a character-type dropdown and a vista bar (previous, next, label, info) in step with
 * CharacterAdmin and VistaLocationAdmin. SetUp fills both views, then wires the buttons and
 * dropdown and subscribes to the admins' events. Every admin event handler only reruns
 * RefreshTypeList or RefreshVistaLocation, so what is shown is rebuilt from the admins rather than
 * tracked here. A dropdown choice goes to CharacterAdmin, whose switch event then rebuilds the
 * list and icon, and the info button hands the active vista's info data to the editor interface's
 * InfoPanel.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Development;


namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	public class CharacterPanel: MonoBehaviour
	{
		/**
		 *
		 * @var _inst		my hold of this class
		 */

		// ------------------------ fields ------------------------

		// Singleton pattern
		private static CharacterPanel _inst;
		/// <summary>
		/// Returns the cached panel, else the first one found in the loaded scene, else a new
		/// component on a new GameObject with all Inspector connections empty; Unity's bool test on
		/// _inst also treats a destroyed object as missing.
		/// </summary>
		public static CharacterPanel Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<CharacterPanel>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( CharacterPanel ).ToString() )
					).AddComponent<CharacterPanel>();
				}
				return _inst;
			}
		}
		/// <summary>
		/// True only after Instance has cached a panel that has not been destroyed; it never
		/// searches the scene or creates one.
		/// </summary>
		public static bool GetHasInstance()
		{
			return _inst != null;
		}


		/// <summary>
		/// Connections set in the Inspector; SetUp and the refresh methods use them directly, so
		/// they must be assigned first.
		/// </summary>
		[Header( "Connections" )]
		public GameObject Panel;
		public Dropdown Dropdown;
		public Text Dropdown_Icon;

		public GameObject Last_Box;
		public Button Last_Button;

		public GameObject Next_Box;
		public Button Next_Button;

		public GameObject Label_Box;
		public Text Label_Text;

		public GameObject Info_Box;
		public Button Info_Button;


		protected bool IsSetUp = false;


		public void SetUp()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::SetUp", VerbosityLevel.Debug, false );

			IsSetUp = true;

			// Filling the dropdown before its listener is added keeps the initial selection from
			// being sent back to CharacterAdmin.SetCharacterType.
			RefreshTypeList();
			RefreshVistaLocation();

			Last_Button.onClick.AddListener( OnClick_Last );
			Next_Button.onClick.AddListener( OnClick_Next );
			Info_Button.onClick.AddListener( OnClick_Info );

			Dropdown.onValueChanged.AddListener( OnDropdown_SelectCharacter );

			CharacterAdmin.Instance.OnSwitchCharacter += OnSwitchCharacter;
			CharacterAdmin.Instance.OnAvaillableCharacterTypesChange += OnCharacterTypesChange;

			VistaLocationAdmin.Instance.OnEnterVista_Delegate += OnEnterVista;
			VistaLocationAdmin.Instance.OnLeaveVista_Delegate += OnLeaveVista;
			VistaLocationAdmin.Instance.OnVistasChange_Delegate += OnVistasChange;
		}

		/// <summary>
		/// Shows controls by vista count: with 0 vistas all are hidden and the label text is left
		/// as it was; with 1, previous and next stay hidden; with 2 or more all are shown. Label
		/// and info are then hidden again if no vista is active, and info is also hidden if that
		/// vista returns no info.
		/// </summary>
		protected void RefreshVistaLocation()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::RefreshVistaLocation", VerbosityLevel.Debug, false );

			int vistaCount = VistaLocationAdmin.Instance.GetVistaCount();

			Last_Box.SetActive(
				vistaCount > 1
			);
			Next_Box.SetActive(
				vistaCount > 1
			);

			Label_Box.SetActive(
				vistaCount > 0
			);
			Label_Box.SetActive(
				vistaCount > 0
			);

			Info_Box.SetActive(
				vistaCount > 0
			);


			// width of label, last, next, etc.
			if( vistaCount > 0 )
			{
				IVistaInstance vistaInstance = VistaLocationAdmin.Instance.GetActiveVista();

				Label_Box.SetActive(
					vistaInstance != null
				);

				if( vistaInstance != null )
				{
					Label_Text.text = VistaLocationAdmin.Instance.GetDisplayName_OfActiveVista();
				}
				Info_Box.SetActive( vistaInstance != null && vistaInstance.GetInfo() != null );

			}
		}

		/// <summary>
		/// Rebuilds the options in the order of GetAvaillableCharacterTypes, so an option index
		/// equals a list index; for types [A, B, C] with B current, the dropdown gets three labels
		/// and value 1. If the current type is not in the list, value is not set here.
		/// </summary>
		protected void RefreshTypeList()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::RefreshTypeList", VerbosityLevel.Debug, false );

			Dropdown.ClearOptions();
			Panel.SetActive( true );

			CharacterType currentCharacter = CharacterAdmin.Instance.GetCurrentCharacterType();
			List<CharacterType> types = CharacterAdmin.Instance.GetAvaillableCharacterTypes();
			List<string> labels = new List<string>();
			int activeIndex = -1;
			for( int i=0 ; types.Count>i ; i++ )
			{
				labels.Add(
					CharacterType_Helper.GetCharacterType_Label( types[i] )
				);
				if( types[i] == currentCharacter )
				{
					activeIndex = i;
				}
			}

			Dropdown.AddOptions(
				labels
			);
			if( activeIndex >= 0 )
			{
				// After SetUp, a changed value raises onValueChanged and so reaches
				// OnDropdown_SelectCharacter with the current type's index.
				Dropdown.value = activeIndex;
			}

			// icon of dropdown button
			RefreshCharacterIcon();
		}

		protected void RefreshCharacterIcon()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::RefreshCharacterIcon", VerbosityLevel.Debug, false );

			CharacterType currentCharacter = CharacterAdmin.Instance.GetCurrentCharacterType();
			Dropdown_Icon.text = CharacterType_Helper.GetCharacterType_Icon( currentCharacter );
		}


		protected void OnClick_Last()
		{
			VistaLocationAdmin.Instance.ActivateLastVista();
		}

		protected void OnClick_Next()
		{
			VistaLocationAdmin.Instance.ActivateNextVista();
		}

		/// <summary>
		/// Returns without effect when no vista is active or the active one has no info, the same
		/// conditions under which RefreshVistaLocation hides the info box.
		/// </summary>
		protected void OnClick_Info()
		{
			if( ! VistaLocationAdmin.Instance.GetHasActiveVista() )
			{
				return;
			}

			Quamelor.BaseDALMERA.Data.Info.InfoData infoData = VistaLocationAdmin.Instance.GetActiveVista().GetInfo();

			if( infoData == null )
			{
				return;
			}

			// This panel is collepsed until explicitly calld by a show-function, as with tool panel at editor interface
			EditorInterface.Instance.InfoPanel.ShowPanel( infoData );
		}

		// id onVuleChanged event of Dropdown, set chosen character
		protected void OnDropdown_SelectCharacter( int index )
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::OnDropdown_SelectCharacter", VerbosityLevel.Debug, false );

			// Passes the option index, which matches the character type list only because
			// RefreshTypeList builds the options in that list's order.
			CharacterAdmin.Instance.SetCharacterType( index );
		}

		protected void OnSwitchCharacter( CharacterType character )
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::OnSwitchCharacter", VerbosityLevel.Debug, false );

			// The switched-to type is not used; rebuilding the list reselects it and refreshes the
			// icon.
			RefreshTypeList();
		}

		protected void OnCharacterTypesChange()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::OnCharacterTypesChange", VerbosityLevel.Debug, false );

			RefreshTypeList();
		}

		// Because there could be no curent vista, this is used together with "OnLeaveVista" to refresh tour panel
		protected void OnEnterVista( IVistaInstance vista )
		{
			RefreshVistaLocation();
		}

		// Because there could be no curent vista, this is used together with "OnEnterVista" to refresh tour panel
		protected void OnLeaveVista( IVistaInstance leftVista )
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.CharacterPanel::OnLeaveVista", VerbosityLevel.Debug, false );

			RefreshVistaLocation();
		}

		protected void OnVistasChange()
		{
			RefreshVistaLocation();
		}
	}
}
