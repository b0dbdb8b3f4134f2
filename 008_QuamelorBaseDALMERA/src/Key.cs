using System;

namespace Quamelor
{
	/// <summary>
	/// The licence gate. Nothing in the program unlocks it: every path that needs the licence calls
	/// CheckUnlocked, which refuses while the key is locked.
	/// </summary>
	public static class Key
	{
		private static bool Unlocked;

		public static void CheckUnlocked()
		{
			if (!Unlocked)
			{
				throw new UnauthorizedAccessException("Quamelor.Key: the licence key is locked.");
			}
		}
	}
}
