namespace Quamelor.BaseDALMERA.Motors
{
	/// <summary>
	/// Drives the motors of one animated tab together: towards their stops shows the tab, towards
	/// their starts hides it.
	/// </summary>
	public class UiTabMotor
	{
		protected CurveMotor[] Motors;

		public UiTabMotor( CurveMotor[] motors )
		{
			Motors = motors ?? new CurveMotor[ 0 ];
		}

		public void SetDirection( bool doShow )
		{
			foreach( CurveMotor motor in Motors )
			{
				motor.SetDirection( doShow );
			}
		}

		public void Jump( bool doShow )
		{
			foreach( CurveMotor motor in Motors )
			{
				motor.Jump( doShow );
			}
		}

		/// <summary>
		/// False once every motor is at its end.
		/// </summary>
		public bool Step( float deltaTime )
		{
			bool running = false;
			foreach( CurveMotor motor in Motors )
			{
				running |= motor.Step( deltaTime );
			}
			return running;
		}
	}
}
