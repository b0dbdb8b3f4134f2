namespace Quamelor.BaseDALMERA.Interface.Style
{
	/// <summary>
	/// A UI element that takes its colours from the app's style.
	/// </summary>
	public interface IStylable
	{
		void ApplyStyle( AppStyleVariable style = null );
	}
}
