using System.Diagnostics;

namespace Quamelor.BaseDALMERA.Development
{
	/// <summary>
	/// Short forms for log calls: the calling method's name, and the levels of the usual messages.
	/// </summary>
	public static class D
	{
		public const VerbosityLevel GENERAL = VerbosityLevel.Messages;
		public const VerbosityLevel WARNING = VerbosityLevel.Warning;
		public const VerbosityLevel INIT = VerbosityLevel.SYSTEMSTEPS;
		public const VerbosityLevel INFO = VerbosityLevel.Info;
		public const VerbosityLevel EXIT = VerbosityLevel.SYSTEMSTEPS;

		/// <summary>"Namespace.Class::Method" of the caller.</summary>
		public static string FUNC_NAME
		{
			get
			{
				System.Reflection.MethodBase method = new StackFrame(1).GetMethod();
				return method == null ? "unknown" : method.DeclaringType?.FullName + "::" + method.Name;
			}
		}
	}
}
