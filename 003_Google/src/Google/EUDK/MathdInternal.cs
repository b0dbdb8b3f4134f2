/*
 * Picks an epsilon: the smallest denormal double, or the smallest normal one when the denormal
 * constant reads as zero.
 */
namespace Google.EUDK
{
	internal static class MathdInternal
	{

		private static double DoubleMinNormal = 2.2250738585072014E-308;

		private static double DoubleMinDenormal = 5E-324;

		internal static bool IsFlushToZeroEnabled = DoubleMinDenormal == 0.0;

		internal static readonly double Epsilon = IsFlushToZeroEnabled ? DoubleMinNormal : DoubleMinDenormal;
	}
}
