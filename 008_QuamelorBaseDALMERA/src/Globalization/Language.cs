/*
 * An enum of languages; English, valued zero, is its default member.
 */
namespace Quamelor.BaseDALMERA.Globalization
{
	public enum Language
	{
		English,
		DE
	}
}
