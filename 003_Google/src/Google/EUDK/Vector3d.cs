using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// A point or direction in double precision, for globe-sized distances. It converts to and from
	/// UnityEngine.Vector3 without a cast, as positions pass between both.
	/// </summary>
	public struct Vector3d
	{
		public double x;
		public double y;
		public double z;

		public Vector3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public double[] ToDoubleArray()
		{
			return new double[] { x, y, z };
		}

		public static Vector3d operator + (Vector3d a, Vector3d b)
		{
			return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static implicit operator Vector3d(Vector3 vector)
		{
			return new Vector3d(vector.x, vector.y, vector.z);
		}

		public static implicit operator Vector3(Vector3d vector)
		{
			return new Vector3((float)vector.x, (float)vector.y, (float)vector.z);
		}
	}
}
