namespace Quamelor.ArchStructureDALMERA
{
	/// <summary>
	/// The addresses of the backend's form requests that move a project through its lifecycle.
	/// </summary>
	public static class RequestsAPI
	{
		public const string ENDPOINT_ROOT = "http://api.staging.example/requests/";
		public const string ENDPOINT_SUBMIT_UPDATE = ENDPOINT_ROOT + "submitupdate";
		public const string ENDPOINT_RESET_UPDATE = ENDPOINT_ROOT + "resetupdate";
		public const string ENDPOINT_ABORT_APPROVAL = ENDPOINT_ROOT + "abortapproval";
		public const string ENDPOINT_FORCE_UPDATE = ENDPOINT_ROOT + "forceupdate";
		public const string ENDPOINT_APPLY_APPROVED_UPDATE = ENDPOINT_ROOT + "applyapprovedupdate";
	}
}
