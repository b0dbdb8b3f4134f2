using System;
using System.Globalization;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A date that reads and writes itself as ISO 8601 text.
	/// </summary>
	public struct DateJSON
	{
		public DateTime Value;

		public DateJSON( DateTime value )
		{
			Value = value;
		}

		public JSONNode ToJSON()
		{
			return Value.ToString( "o", CultureInfo.InvariantCulture );
		}

		public static implicit operator DateJSON( DateTime value )
		{
			return new DateJSON( value );
		}

		public static implicit operator DateTime( DateJSON value )
		{
			return value.Value;
		}
	}
}
