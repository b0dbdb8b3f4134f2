// Stand-in for CielaSpike's MonoBehaviour extension (stubs/CielaSpike): StartCoroutineAsync starts
// the routine as a Task on the behaviour, on the engine's thread.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task.Run());
		}
	}
}
