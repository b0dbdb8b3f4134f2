// Stand-in for the Unity engine's KeyCode (stubs/UnityEngine/Input): the keys, with the engine's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		F11 = 292,
		F12 = 293,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}
}
