using System.Collections.Generic;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// A set of states, each either set or cleared.
	/// </summary>
	public class DependencyStateMachine<T>
	{
		protected HashSet<T> MetDependencies = new HashSet<T>();

		/// <summary>
		/// Sets or clears a state; true when that changed something.
		/// </summary>
		public bool SetDependency( T dependency, bool isMet )
		{
			return isMet ? MetDependencies.Add( dependency ) : MetDependencies.Remove( dependency );
		}

		/// <summary>
		/// True when at least one of the states is set; false for none given.
		/// </summary>
		public bool CheckAnyDependencyIsMet( T[] dependencies )
		{
			if( dependencies == null )
			{
				return false;
			}
			foreach( T dependency in dependencies )
			{
				if( MetDependencies.Contains( dependency ) )
				{
					return true;
				}
			}
			return false;
		}
	}
}
