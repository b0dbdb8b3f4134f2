using System.Collections.Generic;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// Which character types the viewer offers where it is, and which one is in use. Each switch
	/// and each change of the offered types is announced. While the viewer is seen through an XR
	/// headset (ViewerTechnology) the XR types are offered instead of the on-screen ones.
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
		protected List<CharacterType> AvaillableTypes_XR = new List<CharacterType> { CharacterType.XR_Free };
		protected CharacterType DefaultType = CharacterType.Fly;
		protected CharacterType DefaultType_XR = CharacterType.XR_Free;

		public CharacterType GetCurrentCharacterType()
		{
			return CurrentType;
		}

		public List<CharacterType> GetAvaillableCharacterTypes()
		{
			return new List<CharacterType>( GetIsXr() ? AvaillableTypes_XR : AvaillableTypes );
		}

		protected bool GetIsXr()
		{
			return ViewerTechnology.GetHasInstance() && ViewerTechnology.Instance.GetActiveTechnologyType() == ViewerTechnologyType.Xr;
		}

		/// <summary>
		/// Offers the on-screen and the XR types. When the current type is no longer offered, the
		/// viewer switches to the default one.
		/// </summary>
		public void SetAvaillableCharacterTypes( CharacterType defaultOnScreen, List<CharacterType> typesOnScreen, CharacterType defaultXr, List<CharacterType> typesXr )
		{
			AvaillableTypes = new List<CharacterType>( typesOnScreen );
			AvaillableTypes_XR = new List<CharacterType>( typesXr );
			DefaultType = defaultOnScreen;
			DefaultType_XR = defaultXr;
			if( OnAvaillableCharacterTypesChange != null )
			{
				OnAvaillableCharacterTypesChange();
			}
			if( !GetAvaillableCharacterTypes().Contains( CurrentType ) )
			{
				SetCharacterType( GetIsXr() ? defaultXr : defaultOnScreen );
			}
		}

		/// <summary>
		/// The type at that place of the offered types; an index outside them changes nothing.
		/// </summary>
		public void SetCharacterType( int index )
		{
			List<CharacterType> types = GetAvaillableCharacterTypes();
			if( index < 0 || index >= types.Count )
			{
				return;
			}
			SetCharacterType( types[ index ] );
		}

		/// <summary>
		/// While in XR, a type that XR does not offer gives the default XR type.
		/// </summary>
		public void SetCharacterType( CharacterType type )
		{
			if( GetIsXr() && !AvaillableTypes_XR.Contains( type ) )
			{
				type = DefaultType_XR;
			}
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
		/// Gives control to the current character; the others give it up. From now on a switch of
		/// the viewer technology switches to the default type of the new technology.
		/// </summary>
		public void SetUp()
		{
			if( !IsSetUp )
			{
				ViewerTechnology.Instance.OnSwitchTechnologyDelegate += OnSwitchTechnology;
			}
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

		protected void OnDestroy()
		{
			if( ViewerTechnology.GetHasInstance() )
			{
				ViewerTechnology.Instance.OnSwitchTechnologyDelegate -= OnSwitchTechnology;
			}
		}

		protected void OnSwitchTechnology( ViewerTechnologyType type )
		{
			if( OnAvaillableCharacterTypesChange != null )
			{
				OnAvaillableCharacterTypesChange();
			}
			SetCharacterType( type == ViewerTechnologyType.Xr ? DefaultType_XR : DefaultType );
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
