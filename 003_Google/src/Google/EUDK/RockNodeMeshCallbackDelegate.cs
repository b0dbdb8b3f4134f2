using System;

namespace Google.EUDK
{
	/// <summary>
	/// The native plug-in calls this, on its own thread, with a rock node it decoded itself (an
	/// EUDKNativePluginData.ProtoRockStruct that the receiver frees).
	/// </summary>
	internal delegate void RockNodeMeshCallbackDelegate(IntPtr rockprotoData, string nodeUrl,
		ref NodePath nodePath);
}
