// Stand-in for the Unity engine's Input (stubs/UnityEngine/Input): there is no mouse, touch screen
// or controller, so buttons are up and axes at rest. A key is pressed from the console (its `key`
// command, through Press): it is down for the next frame. The console's `tap` clicks the left
// mouse button at a screen point (through Click): down for the next frame, up in the one after.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<KeyCode, int> PressedInFrame = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition
		{
			get { return PointerPosition ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach (int frame in PressedInFrame.Values)
				{
					if (frame == Time.frameCount)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>Engine side (the console): the key goes down in the next frame and up after it.</summary>
		public static void Press(KeyCode key)
		{
			PressedInFrame[key] = Time.frameCount + 1;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return PressedInFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKeyDown(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return PressedInFrame.TryGetValue(key, out int frame) && frame == Time.frameCount - 1;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && ClickFrame == Time.frameCount;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && ClickFrame == Time.frameCount;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && ClickFrame == Time.frameCount - 1;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return 0f;
		}

		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static Touch GetTouch(int index)
		{
			throw new UnityException("Index out of bounds: there are no touches.");
		}

		static Vector3? PointerPosition;
		static int ClickFrame = -1;

		/// <summary>Engine side (the console): the pointer moves to the screen point (pixels) and the left
		/// button goes down there in the next frame, up in the one after.</summary>
		public static void Click(Vector2 position)
		{
			PointerPosition = new Vector3(position.x, position.y, 0f);
			ClickFrame = Time.frameCount + 1;
		}
	}
}
