namespace Quamelor.BaseDALMERA
{
	public static class MathHelper
	{
		/// <summary>
		/// One number for a pair of numbers of zero or more (Cantor pairing): different pairs never
		/// share a number, and (0, 0) gives 0.
		/// </summary>
		public static long UniqueIdFromPair( long a, long b )
		{
			return ( a + b ) * ( a + b + 1 ) / 2 + b;
		}
	}
}
