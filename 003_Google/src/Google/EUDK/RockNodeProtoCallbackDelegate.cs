using System;

namespace Google.EUDK
{
	/// <summary>
	/// The native plug-in calls this, on its own thread, with a rock node's undecoded protobuf bytes.
	/// The bytes are valid only during the call.
	/// </summary>
	internal delegate void RockNodeProtoCallbackDelegate(IntPtr rockprotoData, Int32 dataSizeInBytes,
		string nodeUrl, ref NodePath nodePath);
}
