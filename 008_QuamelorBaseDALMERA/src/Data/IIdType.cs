namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// Marks a type that names a kind of id, so ids of different kinds can't be mixed up.
	/// </summary>
	public interface IIdType
	{
	}
}
