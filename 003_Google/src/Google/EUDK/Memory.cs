using System;
using System.Runtime.InteropServices;

namespace Google.EUDK
{
	/// <summary>
	/// Gives back memory that the native plug-in allocated and handed over (traversal results, rock
	/// node data). The plug-in that allocated it frees it.
	/// </summary>
	internal static class Memory
	{
		[DllImport("eudk_native_plugin")]
		internal static extern void FreeNativeMemory(IntPtr memory);
	}
}
