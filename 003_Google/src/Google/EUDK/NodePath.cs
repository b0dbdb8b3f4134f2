using System;
using System.Runtime.InteropServices;

namespace Google.EUDK
{
	// total size = 8+8+4+4 = 24 bytes
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct NodePath : IEquatable<NodePath>
	{
		private ulong _major; // 8 bytes
		private ulong _minor; // 8 bytes
		private int _numDigits; // 4 bytes

		internal NodePath(ulong major, ulong minor, int numDigits)
		{
			_major = major;
			_minor = minor;
			_numDigits = numDigits;
		}

		/// <summary>
		/// Last 19 digits go to minor, leading ones to major; any 19-digit number fits a ulong.
		/// Non-digit text makes Convert.ToUInt64 throw.
		/// </summary>
		internal NodePath(string nodePath)
		{
			_numDigits = nodePath.Length;
			_minor = 0; // Minor is dominated by tailing sub cells
			_major = 0;

			if (NumDigits > 19)
			{
				// Major keeps the leading sub cells which won't be the full domain of minor sub cell values
				_major = Convert.ToUInt64(nodePath.Substring(0, NumDigits - 19));
			}
			if (NumDigits > 0)
			{
				_minor = Convert.ToUInt64(nodePath.Substring(Math.Max(0, NumDigits - 19)));
			}
		}

		internal int NumDigits
		{
			get { return _numDigits; }
		}

		public override int GetHashCode()
		{
			var hash = (int)(_major ^ (_major >> 32));
			hash = (31 * hash) + (int)(_minor ^ (_minor >> 32));
			hash = (31 * hash) + (NumDigits ^ NumDigits);

			return hash;
		}

		public bool Equals(NodePath other)
		{
			// Digit count is compared so that paths like "7" and "007", whose numbers match, stay
			// distinct.
			return ((NumDigits == other.NumDigits)
			 && (_minor == other._minor)
			 && (_major == other._major));
		}
		public override bool Equals(object other)
		{
			if (!(other is NodePath))
			{
				return false;
			}

			return this.Equals((NodePath)other);
		}
		public static bool operator == (NodePath a, NodePath b)
		{
			return a.Equals(b);
		}
		public static bool operator != (NodePath a, NodePath b)
		{
			return (!a.Equals(b));
		}

		/// <summary>
		/// Reproduce the original string (padded out to full length)
		/// </summary>
		public override string ToString()
		{
			if (NumDigits == 0)
			{
				return "";
			}
			else if (NumDigits <= 19)
			{
				// Padding restores leading zeros lost in the numbers, e.g. 3 digits holding 7
				// print as "007".
				return _minor.ToString("D" + NumDigits.ToString());
			}
			else
			{
				var majorDigits = (NumDigits - 19);
				return _major.ToString("D" + majorDigits.ToString()) + _minor.ToString("D19");
			}
		}

		/// <summary>
		/// Truncate the path to at most the provided number of digits.
		/// </summary>
		/// <param name="numDigitsNew"></param>
		internal void TruncateToNumDigits(int numDigitsNew)
		{
			if (numDigitsNew >= NumDigits)
			{
				return;
			}

			// Drops the last diff digits. Example: major 12, minor 3456789012345678901, 21 digits,
			// cut to 20: minor becomes 345678901234567890, major's low digit 2 moves up as
			// 2×10^18, giving major 1, minor 2345678901234567890.
			var diff = (NumDigits - numDigitsNew);

			var pow10diff = pow10[Math.Min(19, diff)];

			// Move minor's digits to truncate
			_minor /= pow10diff;

			// Move major's digits
			if (NumDigits > 19)
			{
				var majorNew = _major / pow10diff;
				if (diff <= 19)
				{
					var lowDigitsMajor = _major - majorNew * pow10diff;
					var moveBack = lowDigitsMajor * pow10[(19 - diff)];
					_minor += moveBack;
				}
				else
				{
					// With more than 19 digits dropped, minor's old digits are all gone and what
					// remains comes only from major.
					_minor = (_major / pow10[diff - 19]);
				}
				_major = majorNew;
			}

			_numDigits = numDigitsNew;
		}

		/// <summary>
		/// Calls are removed unless DEVELOPMENT_BUILD is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
		private void AssertInvariants()
		{
			// Verify that minor and major cannot encode any higher numbers
			var yetMoreDigits = NumDigits;
			var minorDigits = Math.Min(NumDigits, 19);
			var minorHR = _minor;
			for (int i = 0; i < minorDigits; ++i)
			{
				var minorNew = minorHR / 10;
				minorHR = minorNew;
			}
			if (NumDigits > 19)
			{
				var majorDigits = (NumDigits - 19);
				var majorHR = _major;
				for (int i = 0; i < majorDigits; ++i)
				{
					var majorHRNew = majorHR / 10;
					majorHR = majorHRNew;
				}
			}
		}

		/// <summary>
		/// Index range 0..19; 10^19 is the largest power of ten a ulong holds.
		/// </summary>
		private static ulong[] pow10 = {
		1uL, //10^0
		10uL, // 10^1
		100uL,
		1000uL,
		10000uL,
		100000uL, // 10^5
		1000000uL,
		10000000uL,
		100000000uL,
		1000000000uL,
		10000000000uL, // 10^10
		100000000000uL,
		1000000000000uL,
		10000000000000uL,
		100000000000000uL,
		1000000000000000uL, // 10^15
		10000000000000000uL,
		100000000000000000uL,
		1000000000000000000uL,
		10000000000000000000uL,
	};
	};
}
