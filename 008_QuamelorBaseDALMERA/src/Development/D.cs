using System.Diagnostics;
using System.Runtime.CompilerServices;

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

		/// <summary>"Class::Method" of the caller; a coroutine counts as the method that wrote it.</summary>
		public static string FUNC_NAME
		{
			[MethodImpl( MethodImplOptions.NoInlining )]
			get
			{
				System.Reflection.MethodBase method = new StackFrame( 1 ).GetMethod();
				if( method == null || method.DeclaringType == null )
				{
					return "unknown";
				}
				System.Type type = method.DeclaringType;
				string name = method.Name;
				if( type.Name.StartsWith( "<" ) && type.DeclaringType != null )
				{
					name = type.Name.Substring( 1, type.Name.IndexOf( '>' ) - 1 );
					type = type.DeclaringType;
				}
				return type.Name + "::" + name;
			}
		}
	}
}
