// Stand-in for CielaSpike's Ninja (stubs/CielaSpike): the two marks a coroutine yields to move
// between a worker thread and the engine's thread. Here every part runs on the engine's thread, so
// a mark only says where the real helper would have moved; the routine goes on at once.
namespace CielaSpike
{
	public static class Ninja
	{
		public static readonly object JumpBack = new object();
		public static readonly object JumpToUnity = new object();

		internal static bool IsJump(object yielded)
		{
			return yielded == JumpBack || yielded == JumpToUnity;
		}
	}
}
