/*
 * Wraps a long as an id whose kind is fixed by a marker type, so an Id<InfoId> can't be passed
 * where an Id<GeometryId> is wanted. Equality, hashing and ordering all go by Value alone, and
 * JSON holds only that number.
 */
using System;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A typed id. Empty is -1; 0 and above are valid ids.
	/// </summary>
	public struct Id<T> : IEquatable<Id<T>>, IComparable<Id<T>> where T : IIdType
	{
		public readonly long Value;

		public Id( long value )
		{
			Value = value;
		}

		public static Id<T> Empty
		{
			// A fresh -1 is built on each read, and because equality compares Value only, any id
			// holding -1 equals Empty.
			get { return new Id<T>( -1 ); }
		}

		public bool IsValid
		{
			// Zero counts as valid, so -1 and every other negative number are the only invalid
			// ids.
			get { return Value >= 0; }
		}

		public JSONNode ToJSON()
		{
			return Value;
		}

		public static Id<T> FromJSON( JSONNode value )
		{
			return new Id<T>( value.AsLong );
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		//  COMPARISON

		public bool Equals( Id<T> other )
		{
			return Value == other.Value;
		}

		public override bool Equals( object obj )
		{
			return obj is Id<T> other && Equals( other );
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public int CompareTo( Id<T> other )
		{
			return Value.CompareTo( other.Value );
		}

		public static bool operator ==( Id<T> a, Id<T> b )
		{
			return a.Value == b.Value;
		}

		public static bool operator !=( Id<T> a, Id<T> b )
		{
			return a.Value != b.Value;
		}

		//  CONVERSION

		public static implicit operator long( Id<T> id )
		{
			// This implicit conversion lets code compare an id with a plain number, as in id >=
			// next.
			return id.Value;
		}

		public static explicit operator int( Id<T> id )
		{
			// In an unchecked context the high bits are dropped, so 4294967296 becomes 0 instead
			// of throwing.
			return (int)id.Value;
		}
	}
}
