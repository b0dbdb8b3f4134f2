using System;

namespace Google.EUDK
{
	/// <summary>
	/// A column or row of a Matrix4x4d.
	/// </summary>
	public struct Vector4d
	{
		public double x;
		public double y;
		public double z;
		public double w;

		public Vector4d(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public double magnitude
		{
			get { return Math.Sqrt(x * x + y * y + z * z + w * w); }
		}

		public static Vector4d operator - (Vector4d a)
		{
			return new Vector4d(-a.x, -a.y, -a.z, -a.w);
		}

		/// <summary>
		/// Drops w.
		/// </summary>
		public static explicit operator Vector3d(Vector4d vector)
		{
			return new Vector3d(vector.x, vector.y, vector.z);
		}
	}
}
