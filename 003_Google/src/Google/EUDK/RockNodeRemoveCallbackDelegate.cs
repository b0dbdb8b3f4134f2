namespace Google.EUDK
{
	/// <summary>
	/// The native plug-in calls this, on its own thread, when a rock node's tile is no longer needed.
	/// </summary>
	internal delegate void RockNodeRemoveCallbackDelegate(ref NodePath pathToRemove);
}
