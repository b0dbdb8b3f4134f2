namespace Quamelor.BaseDALMERA.Development
{
	/// <summary>
	/// How important a log line is; lower is more important. The callers write the levels under
	/// many names, so each name stands on the level it means.
	/// </summary>
	public enum VerbosityLevel
	{
		//  0 - ALWAYS
		CRITICAL = 0, CRITICAL_INFORMATION = 0, REQUIRED_STRUCTURE = 0, LIFE_CHECK = 0, Minimum = 0,
		//  1 - ERRORS
		ERROR = 1, ERRORS = 1, Error = 1, Errors = 1, ErrorLog = 1, level1 = 1,
		//  2 - WARNINGS
		WARNING = 2, WARNINGS = 2, Warning = 2, Warnings = 2, WarningLog = 2, MAJOR_WARNING = 2, MessagesAndErrors = 2, level2 = 2,
		//  3 - MESSAGES
		IMPORTANT_INFORMATION = 3, MAJOR = 3, Major = 3, High = 3, Messages = 3, CONFIRMATIONS = 3, Default = 3, level3 = 3,
		//  4 - INFORMATION
		INFO = 4, Info = 4, Information = 4, MORE_INFORMATION = 4, Secondary = 4, MINOR = 4, Requests = 4, RequestsResponses = 4, SYSTEMSTEPS = 4, Processes = 4,
		//  5 - VERBOSE
		VERBOSE = 5, Verbose = 5, VERB = 5, VerboseLog = 5, Detail = 5, DETAIL = 5, Comprehensive = 5, ARBITRARY_MESSAGES = 5,
		//  6 - DEBUG
		DEBUG = 6, Debug = 6, Debug2 = 6, Developer = 6, DEVELOPMENT = 6, DEVELOPMENTSTEPS = 6, Diagnostic = 6,
		//  7 - EVERYTHING
		SuperDebug = 7, SuperVerboseLog = 7, HIGHVERB = 7, ABUNDANT = 7, Full = 7, All = 7,
		//  8 - EXTREME
		Extreme = 8, Exhaustive = 8, Maximum = 8, MAXIMUM_INFORMATION = 8
	}
}
