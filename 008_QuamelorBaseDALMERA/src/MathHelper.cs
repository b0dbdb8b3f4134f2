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

		/// <summary>
		/// The angle (0 to 360 degrees) that turns the direction onto the reference around the axis,
		/// both seen in the plane across the axis.
		/// </summary>
		public static float MeasureAngleUnsigned( UnityEngine.Vector3 axis, UnityEngine.Vector3 direction, UnityEngine.Vector3 reference )
		{
			float angle = UnityEngine.Vector3.SignedAngle( UnityEngine.Vector3.ProjectOnPlane( direction, axis ), UnityEngine.Vector3.ProjectOnPlane( reference, axis ), axis );
			return angle < 0f ? angle + 360f : angle;
		}
	}
}
