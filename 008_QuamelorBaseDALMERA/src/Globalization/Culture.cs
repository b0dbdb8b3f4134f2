using System.Globalization;

namespace Quamelor.BaseDALMERA.Globalization
{
	public static class Culture
	{
		/// <summary>Makes the named culture the one that formats and parses numbers and dates.</summary>
		public static void ApplyCulture( string name )
		{
			CultureInfo culture = CultureInfo.GetCultureInfo( name );
			CultureInfo.CurrentCulture = culture;
			CultureInfo.DefaultThreadCurrentCulture = culture;
		}
	}
}
