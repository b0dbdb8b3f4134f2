// Stand-in for the Unity engine (stubs/UnityEngine): the one scene, every GameObject in creation order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class SceneRegistry
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.IsDestroyed || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.Components.ToArray())
				{
					if (!c.IsDestroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static IEnumerable<GameObject> Roots()
		{
			return Objects.Where(go => !go.IsDestroyed && go.transform.parent == null);
		}
	}
}
