namespace Quamelor.BaseDALMERA.JSON
{
	/// <summary>An object that can write itself to and read itself from a <see cref="JSONNode"/>.</summary>
	public interface IJSONSerializable
	{
		/// <summary>Writes this object to a new node.</summary>
		JSONNode ToJSON();

		/// <summary>Reads this object from the given node.</summary>
		void ParseJSON(JSONNode value);
	}
}
