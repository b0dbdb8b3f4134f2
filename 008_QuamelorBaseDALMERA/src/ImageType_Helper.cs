namespace Quamelor.BaseDALMERA
{
	public static class ImageType_Helper
	{
		/// <summary>
		/// The name an image type is shown and stored under.
		/// </summary>
		public static string ToString( ImageType type )
		{
			return type.ToString();
		}
	}
}
