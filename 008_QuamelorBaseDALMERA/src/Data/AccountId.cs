/*
 * Marker kind for Id<AccountId>; it holds no data or behaviour.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class AccountId : IIdType
	{
	}
}
