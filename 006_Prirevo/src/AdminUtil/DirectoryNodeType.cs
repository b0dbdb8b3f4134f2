/*
 * Internal node kinds; Unknown is zero, so unset values read Unknown.
 */
namespace Prirevo.AdminUtil
{
	internal enum DirectoryNodeType
	{
		Unknown,
		File,
		Directory
	}
}
