/*
 * Builds a dialog's row of navigation buttons from a DialogNavigationType. GetSlots turns the type
 * into an ordered list of slots, each holding a role, an icon and a label. SetUp makes one
 * ListButton child per slot, chooses its callback and interactable state by role, and records the
 * positive button. GetFirstSelectable reads that state to choose where focus starts, so it gives a
 * result only after SetUp has run.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The navigation row at the end of a dialog, laid out by its DialogNavigationType: a negative
	/// button, a close button and a positive button, each where the type has one. A button with
	/// nothing to call is disabled; the positive one also while positiveEnabled is false.
	/// </summary>
	public class ListDialogNavigation : UIBehaviour
	{
		/// <summary>
		/// The role, not the label, decides which callback SetUp gives a slot's button.
		/// </summary>
		public enum Role
		{
			Negative,
			Close,
			Positive,
			/// <summary>
			/// Calls the positive callback and then the close callback; its button is enabled when
			/// either exists, whatever positiveEnabled says.
			/// </summary>
			PositiveThenClose
		}

		public struct Slot
		{
			public Role Role;
			public string Icon;
			public string Label;

			public Slot( Role role, string icon, string label )
			{
				Role = role;
				Icon = icon;
				Label = label;
			}
		}

		/// <summary>
		/// Every button SetUp made, in slot order, which GetFirstSelectable searches.
		/// </summary>
		protected readonly List<ListButton> Buttons = new List<ListButton>();
		/// <summary>
		/// The button of the positive or PositiveThenClose slot. Each layout in GetSlots has at
		/// most one such slot, and a layout with none leaves this null.
		/// </summary>
		protected ListButton PositiveButton;

		//  LAYOUT

		static readonly Slot Back = new Slot( Role.Negative, "\uF053", "zurück" );
		static readonly Slot Next = new Slot( Role.Positive, "\uF054", "weiter" );
		static readonly Slot Close = new Slot( Role.Close, "\uF00D", "schliessen" );

		/// <summary>
		/// The buttons of a navigation type, from left to right.
		/// </summary>
		public static List<Slot> GetSlots( DialogNavigationType type )
		{
			List<Slot> slots = new List<Slot>();
			// The bits above the low eight pick the layout, and the low bits are flags, read only
			// in layout 0 and for Indicated in SetUp. For example, a value of 0x0203 gives row 2:
			// the negative slot, then Next.
			int row = (int)type >> 8;
			switch( row )
			{
				case 0:
					bool back = ( type & DialogNavigationType.Back ) != 0;
					bool forward = ( type & DialogNavigationType.Forward ) != 0;
					// Back becomes a separate negative slot only when Forward is set too.
					if( back && forward )
					{
						slots.Add( Back );
					}
					// Close sits between the two directions when both exist.
					if( ( type & DialogNavigationType.Exit ) != 0 )
					{
						slots.Add( Close );
					}
					if( forward )
					{
						slots.Add( Next );
					}
					else if( back )
					{
						// The only direction takes the positive callback.
						slots.Add( new Slot( Role.Positive, Back.Icon, Back.Label ) );
					}
					break;
				case 1:
					slots.Add( new Slot( Role.Negative, "\uF00D", "nein" ) );
					slots.Add( new Slot( Role.Positive, "\uF00C", "ja" ) );
					break;
				case 2:
					slots.Add( new Slot( Role.Negative, "\uF00D", "abbrechen" ) );
					slots.Add( Next );
					break;
				case 3:
					slots.Add( new Slot( Role.Positive, Close.Icon, Close.Label ) );
					break;
				case 4:
					slots.Add( new Slot( Role.Close, "\uF00D", "abbrechen" ) );
					break;
				case 5:
					slots.Add( new Slot( Role.Negative, "\uF017", "später" ) );
					slots.Add( new Slot( Role.Positive, "\uF1D8", "veröffentlichen" ) );
					break;
				case 6:
					slots.Add( new Slot( Role.Negative, "\uF013", "Einstellungen" ) );
					slots.Add( new Slot( Role.Positive, "\uF1D8", "veröffentlichen" ) );
					break;
				case 7:
					slots.Add( new Slot( Role.Positive, "\uF3E5", "zurückkehren" ) );
					break;
				case 8:
					slots.Add( new Slot( Role.Negative, Close.Icon, Close.Label ) );
					slots.Add( Next );
					break;
				case 9:
					slots.Add( new Slot( Role.Negative, "\uF053", "vorheriger Schritt" ) );
					slots.Add( new Slot( Role.Positive, "\uF054", "nächster Schritt" ) );
					break;
				case 10:
					slots.Add( new Slot( Role.Negative, "\uF017", "später" ) );
					slots.Add( new Slot( Role.Positive, "\uF090", "anmelden" ) );
					break;
				case 11:
					slots.Add( new Slot( Role.Negative, "\uF00D", "abbrechen" ) );
					slots.Add( new Slot( Role.Positive, "\uF090", "jetzt anmelden" ) );
					break;
				case 12:
					slots.Add( new Slot( Role.PositiveThenClose, "\uF0C7", "speichern und schliessen" ) );
					break;
				case 13:
					slots.Add( new Slot( Role.Positive, "\uF0C7", "speichern" ) );
					break;
				case 14:
					slots.Add( new Slot( Role.Positive, "\uF01E", "erneut versuchen" ) );
					break;
				case 15:
					slots.Add( new Slot( Role.Positive, "\uF00C", "OK" ) );
					break;
				case 16:
					slots.Add( new Slot( Role.Close, "\uF00D", "abbrechen" ) );
					slots.Add( new Slot( Role.Positive, "\uF00C", "bestätigen" ) );
					break;
				case 17:
					slots.Add( new Slot( Role.Positive, "\uF00D", "abbrechen" ) );
					break;
				case 18:
					slots.Add( new Slot( Role.Negative, "\uF00D", "abbrechen" ) );
					slots.Add( new Slot( Role.Positive, "\uF071", "bestätigen" ) );
					break;
				case 19:
					slots.Add( new Slot( Role.Positive, "\uF00C", "ja" ) );
					break;
				case 20:
					slots.Add( Close );
					slots.Add( new Slot( Role.Negative, "\uF00D", "nein" ) );
					slots.Add( new Slot( Role.Positive, "\uF00C", "ja" ) );
					break;
				case 21:
					slots.Add( new Slot( Role.Close, "\uF00D", "abbrechen" ) );
					slots.Add( Back );
					slots.Add( Next );
					break;
			}
			// A row with no case yields an empty list, so SetUp makes no buttons and
			// GetFirstSelectable returns null.
			return slots;
		}

		//  SETUP

		internal void SetUp( DialogNavigationType type, Raise callbackPositive, Raise callbackNegative, bool positiveEnabled, Navigation.Mode navigationMode, Raise callbackClose )
		{
			foreach( Slot slot in GetSlots( type ) )
			{
				// A PositiveThenClose object is named Positive, so both positive roles share one
				// object name.
				GameObject child = new GameObject( slot.Role == Role.PositiveThenClose ? Role.Positive.ToString() : slot.Role.ToString() );
				child.AddComponent<RectTransform>();
				child.transform.SetParent( transform, false );
				ListButton button = child.AddComponent<ListButton>();
				// Navigation buttons all get the empty id, while spawner buttons each take a new
				// one.
				button.SetUp( Id<ButtonId>.Empty, slot.Icon, ListButton.SameIcon, slot.Label, navigationMode );
				Raise callback;
				bool enabled;
				switch( slot.Role )
				{
					case Role.Negative:
						callback = callbackNegative;
						// Negative and Close buttons are usable whenever their callback exists. A
						// spawner without a Panel passes a null close callback, which disables
						// Close.
						enabled = callback != null;
						break;
					case Role.Close:
						callback = callbackClose;
						enabled = callback != null;
						break;
					case Role.PositiveThenClose:
						callback = delegate
						{
							if( callbackPositive != null )
							{
								callbackPositive();
							}
							if( callbackClose != null )
							{
								callbackClose();
							}
						};
						enabled = callbackPositive != null || callbackClose != null;
						PositiveButton = button;
						break;
					default:
						callback = callbackPositive;
						// Only the plain positive button also depends on positiveEnabled.
						enabled = callback != null && positiveEnabled;
						PositiveButton = button;
						break;
				}
				button.SetCallbacks( callback, null );
				// A false interactable blocks clicks, and it is what GetFirstSelectable tests.
				button.GetButton().interactable = enabled;
				Buttons.Add( button );
			}
			// With the Indicated flag, the positive button gets true as DeSelect's first argument,
			// the argument AddButton fills with its selected flag.
			if( PositiveButton != null && ( type & DialogNavigationType.Indicated ) != 0 )
			{
				PositiveButton.DeSelect( true, true );
			}
		}

		/// <summary>
		/// The positive button if it can be used, else the first button that can.
		/// </summary>
		public Selectable GetFirstSelectable()
		{
			// The positive button wins when it is interactable. Otherwise the first interactable
			// button in slot order is chosen, so in a negative, close, positive row with the
			// positive disabled, focus goes to the negative button if it has a callback.
			if( PositiveButton != null && PositiveButton.GetButton().interactable )
			{
				return PositiveButton.GetButton();
			}
			foreach( ListButton button in Buttons )
			{
				if( button.GetButton().interactable )
				{
					return button.GetButton();
				}
			}
			return null;
		}

		/// <summary>
		/// The label of the button that confirms a dialog.
		/// </summary>
		public static string GetLabelConfirm()
		{
			// Takes the first slot of the OK_ONLY layout, so that layout must yield at least one
			// slot or the index throws.
			return GetSlots( DialogNavigationType.OK_ONLY )[ 0 ].Label;
		}
	}
}
