// Stand-in for the Unity engine's QualitySettings (stubs/UnityEngine): the settings as values;
// nothing is rendered.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int Level = 5;

		public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
		public static float shadowDistance { get; set; } = 150f;

		public static int GetQualityLevel()
		{
			return Level;
		}

		public static void SetQualityLevel(int index)
		{
			// Only the number changes, where Unity also applies that level's settings, such as its
			// shadow options.
			Level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			Level = index;
		}
	}

	public enum ShadowQuality
	{
		Disable,
		HardOnly,
		All
	}

	public enum ShadowResolution
	{
		Low,
		Medium,
		High,
		VeryHigh
	}
}
