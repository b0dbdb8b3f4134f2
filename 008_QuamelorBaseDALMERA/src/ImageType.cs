/*
 * Two image kinds; Normal, valued zero, is the default member.
 */
namespace Quamelor.BaseDALMERA
{
	public enum ImageType
	{
		Normal,
		Panorama
	}
}
