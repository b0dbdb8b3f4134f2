namespace Quamelor.BaseDALMERA.Delegates
{
	/// <summary>
	/// Catches the value of a callback, so a coroutine can read what the routine it waited on
	/// handed back. GetHasData tells whether the callback was called at all.
	/// </summary>
	public class CallbackData<T>
	{
		protected T Data;
		protected bool HasData;

		public void SetData( T value )
		{
			Data = value;
			HasData = true;
		}

		public T GetData()
		{
			return Data;
		}

		public bool GetHasData()
		{
			return HasData;
		}
	}
}
