using System.Collections;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Runs coroutines side by side on one behaviour, and lets a caller wait until all of them
	/// have ended.
	/// </summary>
	public class ParallelCoroutine
	{
		protected MonoBehaviour Context;
		protected int Running;

		public ParallelCoroutine( MonoBehaviour context )
		{
			Context = context;
		}

		public void StartCoroutine( IEnumerator routine )
		{
			Running++;
			Context.StartCoroutine( Run( routine ) );
		}

		protected IEnumerator Run( IEnumerator routine )
		{
			yield return Context.StartCoroutine( routine );
			Running--;
		}

		/// <summary>Waits the first delay, then checks at the interval until every coroutine has ended.</summary>
		public IEnumerator WaitForAllCoroutines( float firstDelay = 0f, float checkInterval = 0f )
		{
			yield return new WaitForSeconds( firstDelay );
			while( Running > 0 )
			{
				yield return new WaitForSeconds( checkInterval );
			}
		}
	}
}
