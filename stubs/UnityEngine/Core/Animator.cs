// Stand-in for the Unity engine's Animator (stubs/UnityEngine): keeps the parameters the code sets;
// nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return Bools.TryGetValue(name, out bool value) && value;
		}
	}
}
