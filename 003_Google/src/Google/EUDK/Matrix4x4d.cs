/*
 * Holds 16 doubles under Unity's mRowColumn names. The private indexer maps a (row, column) pair
 * onto those fields, and the accessors, the product and the inverse are all built on it.
 * Conversion to Matrix4x4 casts each value to float. GetRotation goes through that conversion, so
 * it loses precision on large translations, while GetPosition and GetScale stay in double.
 */
using System;
using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// A 4 x 4 transform in double precision, laid out as UnityEngine.Matrix4x4 (mRowColumn,
	/// column vectors: a point p maps to M * p), for the globe-sized transforms between globe and
	/// Unity world space.
	/// </summary>
	public struct Matrix4x4d
	{
		public double m00, m01, m02, m03;
		public double m10, m11, m12, m13;
		public double m20, m21, m22, m23;
		public double m30, m31, m32, m33;

		/// <summary>
		/// The values row by row.
		/// </summary>
		public Matrix4x4d(
			double m00, double m01, double m02, double m03,
			double m10, double m11, double m12, double m13,
			double m20, double m21, double m22, double m23,
			double m30, double m31, double m32, double m33)
		{
			this.m00 = m00; this.m01 = m01; this.m02 = m02; this.m03 = m03;
			this.m10 = m10; this.m11 = m11; this.m12 = m12; this.m13 = m13;
			this.m20 = m20; this.m21 = m21; this.m22 = m22; this.m23 = m23;
			this.m30 = m30; this.m31 = m31; this.m32 = m32; this.m33 = m33;
		}

		/// <summary>
		/// The 16 values column by column.
		/// </summary>
		public static Matrix4x4d CreateFromColumnMajor(double[] values)
		{
			// values[1] is row 1 of column 0, so it becomes m10. The last four values, values[12]
			// to values[15], form the fourth column, which holds the translation.
			return new Matrix4x4d(
				values[0], values[4], values[8], values[12],
				values[1], values[5], values[9], values[13],
				values[2], values[6], values[10], values[14],
				values[3], values[7], values[11], values[15]);
		}

		/// <summary>
		/// Translation, then rotation, then scale, as Matrix4x4.TRS.
		/// </summary>
		public static Matrix4x4d TRS(Vector3d position, Quaternion rotation, Vector3d scale)
		{
			// Each column is the rotated axis times its scale component. For example, the identity
			// rotation (0,0,0,1) with scale (2,3,4) gives diagonal 2, 3, 4, 1, and the position
			// goes into the last column.
			double x = rotation.x, y = rotation.y, z = rotation.z, w = rotation.w;
			return new Matrix4x4d(
				(1 - 2 * (y * y + z * z)) * scale.x, 2 * (x * y - z * w) * scale.y, 2 * (x * z + y * w) * scale.z, position.x,
				2 * (x * y + z * w) * scale.x, (1 - 2 * (x * x + z * z)) * scale.y, 2 * (y * z - x * w) * scale.z, position.y,
				2 * (x * z - y * w) * scale.x, 2 * (y * z + x * w) * scale.y, (1 - 2 * (x * x + y * y)) * scale.z, position.z,
				0, 0, 0, 1);
		}

		double this[int row, int column]
		{
			get
			{
				// Index = row * 4 + column. For example, row 2 with column 3 gives 11, which is
				// m23. Any pair outside 0–3 throws an exception.
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public Vector4d GetColumn(int index)
		{
			return new Vector4d(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public void SetColumn(int index, Vector4d column)
		{
			this[0, index] = column.x;
			this[1, index] = column.y;
			this[2, index] = column.z;
			this[3, index] = column.w;
		}

		public Vector3d GetPosition()
		{
			return new Vector3d(m03, m13, m23);
		}

		/// <summary>
		/// The lengths of the three axis columns.
		/// </summary>
		public Vector3d GetScale()
		{
			// The magnitude also counts the bottom row, which adds nothing when that row is 0, 0,
			// 0, 1.
			return new Vector3d(GetColumn(0).magnitude, GetColumn(1).magnitude, GetColumn(2).magnitude);
		}

		/// <summary>
		/// The rotation of the axis columns, with their scale taken out.
		/// </summary>
		public Quaternion GetRotation()
		{
			return ToMatrix4x4().rotation;
		}

		public Matrix4x4 ToMatrix4x4()
		{
			Matrix4x4 m = new Matrix4x4();
			for (int row = 0; row < 4; ++row)
			{
				for (int column = 0; column < 4; ++column)
				{
					m[row, column] = (float)this[row, column];
				}
			}
			return m;
		}

		public static Matrix4x4d operator * (Matrix4x4d lhs, Matrix4x4d rhs)
		{
			Matrix4x4d result = new Matrix4x4d();
			for (int row = 0; row < 4; ++row)
			{
				for (int column = 0; column < 4; ++column)
				{
					// This is the standard row-by-column product, so (lhs * rhs) * p applies rhs
					// to p first.
					result[row, column] = lhs[row, 0] * rhs[0, column] + lhs[row, 1] * rhs[1, column]
						+ lhs[row, 2] * rhs[2, column] + lhs[row, 3] * rhs[3, column];
				}
			}
			return result;
		}

		/// <summary>
		/// The inverse by Gauss-Jordan elimination with partial pivoting; a singular matrix gives
		/// the zero matrix, as Matrix4x4.inverse does.
		/// </summary>
		public Matrix4x4d inverse
		{
			get
			{
				// Builds an augmented 4 x 8 array, [M | I]. Once the left half has been reduced to
				// the identity, the right half holds the inverse.
				double[,] a = new double[4, 8];
				for (int row = 0; row < 4; ++row)
				{
					for (int column = 0; column < 4; ++column)
					{
						a[row, column] = this[row, column];
					}
					a[row, 4 + row] = 1;
				}
				for (int column = 0; column < 4; ++column)
				{
					// Partial pivoting takes the row, at or below the current one, with the
					// largest absolute value in this column.
					int pivot = column;
					for (int row = column + 1; row < 4; ++row)
					{
						if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
						{
							pivot = row;
						}
					}
					// If the best pivot is within MathdInternal.Epsilon of zero, the matrix counts
					// as singular, and the default struct (all zeros) is returned.
					if (Math.Abs(a[pivot, column]) <= MathdInternal.Epsilon)
					{
						return new Matrix4x4d();
					}
					for (int k = 0; k < 8; ++k)
					{
						double swap = a[column, k];
						a[column, k] = a[pivot, k];
						a[pivot, k] = swap;
					}
					double divisor = a[column, column];
					// Dividing makes the pivot 1. For example, a pivot of 2 turns an identity 1 in
					// the right half into 0.5.
					for (int k = 0; k < 8; ++k)
					{
						a[column, k] /= divisor;
					}
					for (int row = 0; row < 4; ++row)
					{
						// Subtracts the pivot row from every other row to clear this column. A row
						// that is already 0 there is skipped.
						if (row != column && a[row, column] != 0)
						{
							double factor = a[row, column];
							for (int k = 0; k < 8; ++k)
							{
								a[row, k] -= factor * a[column, k];
							}
						}
					}
				}
				Matrix4x4d result = new Matrix4x4d();
				for (int row = 0; row < 4; ++row)
				{
					for (int column = 0; column < 4; ++column)
					{
						result[row, column] = a[row, 4 + column];
					}
				}
				return result;
			}
		}
	}
}
