/*
 * Maps each character type to a German label and to a one-character icon string for the interface.
 * Both switches cover all four types.
 */
namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// The label and icon glyph that show a character type.
	/// </summary>
	public static class CharacterType_Helper
	{
		public static string GetCharacterType_Label( CharacterType type )
		{
			switch( type )
			{
				case CharacterType.Fly:
					return "Fliegen";
				case CharacterType.Orbit:
					return "Umkreisen";
				case CharacterType.Vista:
					return "Standpunkte";
				case CharacterType.XR_Free:
					return "Virtual Reality";
				default:
					// A value outside the four cases shows its enum name as the label and gets an
					// empty icon string.
					return type.ToString();
			}
		}

		public static string GetCharacterType_Icon( CharacterType type )
		{
			switch( type )
			{
				case CharacterType.Fly:
					return "\uF072";
				case CharacterType.Orbit:
					return "\uF2F1";
				case CharacterType.Vista:
					return "\uF21D";
				case CharacterType.XR_Free:
					return "\uF729";
				default:
					return "";
			}
		}
	}
}
