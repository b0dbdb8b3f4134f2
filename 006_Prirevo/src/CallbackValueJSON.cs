/*
 * Keeps the last callback result as a JSONNode, parsing string messages, so callers can read it
 * later through GetData.
 */
using Quamelor.BaseDALMERA.JSON;

namespace Prirevo
{
	public class CallbackValueJSON
	{
		private JSONNode Data;
		public CallbackValueJSON()
		{
			Data = JSONNode.Empty();
		}
		public JSONNode GetData()
        {
			return Data;
        }
		public void Callback(string message)
		{
			Data = JSONNode.Parse(message);
		}
		public void Callback(JSONNode message)
		{
			Data = message;
		}
	}
}
