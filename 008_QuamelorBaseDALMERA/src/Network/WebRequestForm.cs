using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using UnityEngine.Networking;

namespace Quamelor.BaseDALMERA.Network
{
	/// <summary>
	/// Posts a form: the start callback runs before the request and the end callback after it; the
	/// callback gets the answer, or the error with the answer when the request failed.
	/// </summary>
	public static class WebRequestForm
	{
		public static IEnumerator StartPostFormRequest( string url, Dictionary<string, string> args, Raise onStart, Raise onEnd, SetString callback )
		{
			WWWForm form = new WWWForm();
			foreach( KeyValuePair<string, string> arg in args )
			{
				form.AddField( arg.Key, arg.Value );
			}
			onStart?.Invoke();
			using( UnityWebRequest www = UnityWebRequest.Post( url, form ) )
			{
				yield return www.SendWebRequest();
				string answer = www.downloadHandler == null ? "" : www.downloadHandler.text;
				if( !string.IsNullOrEmpty( www.error ) )
				{
					DBug.Log( url + ": " + www.error, "Quamelor.BaseDALMERA.Network.WebRequestForm::StartPostFormRequest", VerbosityLevel.Warning );
					answer = www.error + "\n" + answer;
				}
				onEnd?.Invoke();
				callback?.Invoke( answer );
			}
		}
	}
}
