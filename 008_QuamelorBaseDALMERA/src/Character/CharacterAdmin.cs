using System.Collections.Generic;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// Which character types the viewer offers where it is, and which one is in use. Each switch
	/// and each change of the offered types is announced.
	/// </summary>
	public class CharacterAdmin : MonoBehaviour
	{
		public delegate void SetCharacterTypeSignature( CharacterType type );

		private static CharacterAdmin _inst;

		public static CharacterAdmin Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<CharacterAdmin>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( CharacterAdmin ).ToString() ).AddComponent<CharacterAdmin>();
				}
				return _inst;
			}
		}

		[Header( "Connections" )]
		public CameraRig_ThirdPerson CharacterOnScreenFly;
		public CameraRig_ThirdPerson CharacterOnScreenOrbit;
		public CameraRig_FirstPerson_Teleport CharacterOnScreenVista;
		public Character_XR_Free CharacterXrFree;

		public SetCharacterTypeSignature OnSwitchCharacter;
		public Raise OnAvaillableCharacterTypesChange;

		protected CharacterType CurrentType = CharacterType.Fly;
		protected List<CharacterType> AvaillableTypes = new List<CharacterType> { CharacterType.Fly };
		protected List<CharacterType> AvaillableTypes_XR = new List<CharacterType>();

		public CharacterType GetCurrentCharacterType()
		{
			return CurrentType;
		}

		public List<CharacterType> GetAvaillableCharacterTypes()
		{
			return new List<CharacterType>( AvaillableTypes );
		}

		/// <summary>
		/// Offers the on-screen types (the XR types are kept for XR). When the current type is no
		/// longer offered, the viewer switches to the default one.
		/// </summary>
		public void SetAvaillableCharacterTypes( CharacterType defaultOnScreen, List<CharacterType> typesOnScreen, CharacterType defaultXr, List<CharacterType> typesXr )
		{
			AvaillableTypes = new List<CharacterType>( typesOnScreen );
			AvaillableTypes_XR = new List<CharacterType>( typesXr );
			if( OnAvaillableCharacterTypesChange != null )
			{
				OnAvaillableCharacterTypesChange();
			}
			if( !AvaillableTypes.Contains( CurrentType ) )
			{
				SetCharacterType( defaultOnScreen );
			}
		}

		/// <summary>
		/// The type at that place of the offered types; an index outside them changes nothing.
		/// </summary>
		public void SetCharacterType( int index )
		{
			if( index < 0 || index >= AvaillableTypes.Count )
			{
				return;
			}
			SetCharacterType( AvaillableTypes[ index ] );
		}

		public void SetCharacterType( CharacterType type )
		{
			if( type == CurrentType )
			{
				return;
			}
			Possess( CurrentType, false );
			CurrentType = type;
			Possess( CurrentType, true );
			if( OnSwitchCharacter != null )
			{
				OnSwitchCharacter( type );
			}
		}

		protected bool IsSetUp;

		/// <summary>
		/// Gives control to the current character; the others give it up.
		/// </summary>
		public void SetUp()
		{
			IsSetUp = true;
			foreach( CharacterType type in System.Enum.GetValues( typeof( CharacterType ) ) )
			{
				if( GetCharacter( type ) != GetCurrentCharacter() )
				{
					Possess( type, false );
				}
			}
			Possess( CurrentType, true );
		}

		public ICharacter GetCurrentCharacter()
		{
			return GetCharacter( CurrentType );
		}

		protected ICharacter GetCharacter( CharacterType type )
		{
			switch( type )
			{
				case CharacterType.Fly:
					return CharacterOnScreenFly;
				case CharacterType.Orbit:
					return CharacterOnScreenOrbit;
				case CharacterType.Vista:
					return CharacterOnScreenVista;
				case CharacterType.XR_Free:
					return CharacterXrFree;
				default:
					return null;
			}
		}

		protected void Possess( CharacterType type, bool doPossess )
		{
			ICharacter character = GetCharacter( type );
			if( IsSetUp && ( character as Object ) != null )
			{
				character.UnPossess( doPossess );
			}
		}
	}
}
