/*
 * Stores a set of octants as an eight-bit mask, one bit per octant index, with bitwise operators
 * for union, intersection, symmetric difference and complement. Implicit byte conversions let raw
 * bits and masks mix freely. ContainsOctant turns an Octant into a single-bit mask and tests it
 * through ContainsMask.
 */
using System;

namespace Google.EUDK
{
	internal struct OctantMask : IEquatable<OctantMask>
	{
		/// <summary>
		/// The empty set and the set of all eight octants, both built through the implicit byte
		/// conversion.
		/// </summary>
		public static OctantMask NO_OCTANTS = (byte)0;
		public static OctantMask ALL_OCTANTS = 0xFF;

		// One bit per octant
		private byte _bits;
		public static implicit operator byte(OctantMask octantMask)
		{
			return octantMask._bits;
		}
		public static implicit operator OctantMask(byte octantMaskByte)
		{
			return new OctantMask(octantMaskByte);
		}

		public static OctantMask operator | (OctantMask maskA, OctantMask maskB)
		{
			return new OctantMask((byte)(maskA._bits | maskB._bits));
		}
		public static OctantMask operator & (OctantMask maskA, OctantMask maskB)
		{
			return new OctantMask((byte)(maskA._bits & maskB._bits));
		}
		public static OctantMask operator ^ (OctantMask maskA, OctantMask maskB)
		{
			return new OctantMask((byte)(maskA._bits ^ maskB._bits));
		}
		public static OctantMask operator ~ (OctantMask mask)
		{
			return new OctantMask((byte)(~mask._bits));
		}

		public OctantMask(Octant octant)
		{
			// Octant index n sets bit n, e.g. index 3 gives 1 << 3 = 0x08; indexes 8 to 31 give an
			// empty mask after the byte cast.
			_bits = (byte)(1 << (byte)octant);
		}

		public OctantMask(byte octantMaskByte)
		{
			_bits = octantMaskByte;
		}

		// Whether this mask includes the specified octant
		public bool ContainsOctant(Octant octant)
		{
			OctantMask maskToTest = octant.GetMask();
			return this.ContainsMask(maskToTest);
		}

		// Whether this mask includes all the octants that the other mask has
		public bool ContainsMask(OctantMask octantMask)
		{
			// True when every bit of the other mask is also set here, e.g. 0x0F contains 0x05 but
			// not 0x11; an empty other mask is always contained.
			return (_bits & octantMask._bits) == octantMask._bits;
		}

		public override int GetHashCode()
		{
			return _bits;
		}
		public bool Equals(OctantMask other)
		{
			return _bits == other._bits;
		}
		public override bool Equals(object other)
		{
			if (!(other is OctantMask))
			{
				return false;
			}

			return this.Equals((OctantMask)other);
		}
		public static bool operator == (OctantMask a, OctantMask b)
		{
			return a.Equals(b);
		}
		public static bool operator != (OctantMask a, OctantMask b)
		{
			return (!a.Equals(b));
		}

		public override string ToString()
		{
			return _bits.ToString();
		}
	}
}
