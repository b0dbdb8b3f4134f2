// Stand-in for CielaSpike's Task (stubs/CielaSpike): a routine started by StartCoroutineAsync. It
// runs as an ordinary coroutine on the engine's thread: the Ninja marks go on at once, any other
// yield waits as in any coroutine. An exception ends the task and is logged.
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public class Task
	{
		readonly IEnumerator Routine;
		bool Done;

		internal Task(IEnumerator routine)
		{
			Routine = routine;
		}

		/// <summary>Yields until the routine has ended.</summary>
		public IEnumerator Wait()
		{
			while (!Done)
			{
				yield return null;
			}
		}

		internal IEnumerator Run()
		{
			while (true)
			{
				try
				{
					if (!Routine.MoveNext())
					{
						break;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!Ninja.IsJump(Routine.Current))
				{
					yield return Routine.Current;
				}
			}
			Done = true;
		}
	}
}
