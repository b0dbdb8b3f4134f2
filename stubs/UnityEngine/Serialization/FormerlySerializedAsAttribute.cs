// Stand-in for the Unity engine's FormerlySerializedAsAttribute (stubs/UnityEngine): names the
// field's old serialized name; a plain marker here.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public string oldName { get; }

		public FormerlySerializedAsAttribute(string oldName)
		{
			this.oldName = oldName;
		}
	}
}
