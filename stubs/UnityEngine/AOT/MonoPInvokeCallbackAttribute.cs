// Stand-in for the Unity engine's AOT.MonoPInvokeCallbackAttribute (stubs/UnityEngine): a marker
// for methods that native code calls back; .NET needs no such mark.
using System;

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
