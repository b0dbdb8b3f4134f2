// Stand-in for the Unity engine's Shader (stubs/UnityEngine): no rendering; PropertyToID gives each
// property name one number for the whole run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			lock (PropertyIds)
			{
				if (!PropertyIds.TryGetValue(name, out int id))
				{
					id = PropertyIds.Count + 1;
					PropertyIds.Add(name, id);
				}
				return id;
			}
		}
	}
}
