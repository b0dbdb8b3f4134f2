namespace Quamelor.BaseDALMERA.Delegates
{
	/// <summary>
	/// Checks that always answer the same, for callers that take a GetBool.
	/// </summary>
	public static class ConstantDelegates
	{
		public static bool True()
		{
			return true;
		}

		public static bool False()
		{
			return false;
		}
	}
}
