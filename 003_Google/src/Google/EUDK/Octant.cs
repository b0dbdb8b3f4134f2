using System;

namespace Google.EUDK
{
	/// <summary>
	/// Represents which of the 8 octants relative to a face are referred to.
	/// For the "In-Plane" faces (top and bottom), the octants are still X-axis relative. So even though
	/// the bottom face looks "upside-down", the west-most octant on the bottom face is identified as left (west)
	/// so as to be consistent.
	/// </summary>
	internal struct Octant : IEquatable<Octant>
	{
		/// <summary>
		/// Values 0-3 are the lower layer and 4-7 the upper, so bit 2 of the index marks the upper
		/// layer. INVALID sits outside 0-7.
		/// </summary>
		public enum OctantName : byte
		{
			// Bottom
			SOUTH_WEST = 0,
			SOUTH_EAST,
			NORTH_EAST,
			NORTH_WEST,

			// Top
			SOUTH_WEST_UPPER,
			SOUTH_EAST_UPPER,
			NORTH_EAST_UPPER,
			NORTH_WEST_UPPER,

			INVALID = 255,
		}

		private byte _octant;
		public static explicit operator byte(Octant octant)
		{
			return octant._octant;
		}
		public static explicit operator Octant(byte octantByte)
		{
			return new Octant(octantByte);
		}

		public OctantName Name
		{
			get
			{
				if (IsValid())
				{
					return (OctantName)_octant;
				}
				return OctantName.INVALID;
			}
		}

		/// <summary>
		/// Any byte is accepted; out-of-range values report INVALID through Name and false from
		/// IsValid.
		/// </summary>
		public Octant(byte octantIndex)
		{
			_octant = octantIndex;
		}

		public Octant(OctantName octantName)
		{
			_octant = (byte)octantName;
		}

		public OctantMask GetMask()
		{
			return new OctantMask(this);
		}

		public bool IsValid()
		{
			return ((_octant >= 0) && (_octant <= 7));
		}

		public override int GetHashCode()
		{
			// The index itself is a unique hash.
			return _octant;
		}
		public bool Equals(Octant other)
		{
			return (_octant == other._octant);
		}
		public override bool Equals(object other)
		{
			if (!(other is Octant))
			{
				return false;
			}

			return this.Equals((Octant)other);
		}
		public static bool operator == (Octant a, Octant b)
		{
			return a.Equals(b);
		}
		public static bool operator != (Octant a, Octant b)
		{
			return (!a.Equals(b));
		}

		public override string ToString()
		{
			return _octant.ToString();
		}
	}
}
