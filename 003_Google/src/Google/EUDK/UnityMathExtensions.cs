using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// Unity math values as the arrays the native plug-in takes, and a matrix's rotation.
	/// </summary>
	internal static class UnityMathExtensions
	{
		internal static float[] ToFloatArray(this Vector3 vector)
		{
			return new float[] { vector.x, vector.y, vector.z };
		}

		internal static float[] ToRowMajorFloatArray(this Matrix4x4 matrix)
		{
			float[] values = new float[16];
			for (int row = 0; row < 4; ++row)
			{
				for (int column = 0; column < 4; ++column)
				{
					values[row * 4 + column] = matrix[row, column];
				}
			}
			return values;
		}

		/// <summary>
		/// The rotation of the axis columns, with their scale taken out.
		/// </summary>
		internal static Quaternion GetRotation(this Matrix4x4 matrix)
		{
			return matrix.rotation;
		}
	}
}
