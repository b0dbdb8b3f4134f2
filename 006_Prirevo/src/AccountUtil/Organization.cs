/*
 * Organization values; None is zero, the default for unset fields.
 */
namespace Prirevo.AccountUtil
{
	public enum Organization
	{
		None,
		Draronia,
		DorroLix
	}
}
