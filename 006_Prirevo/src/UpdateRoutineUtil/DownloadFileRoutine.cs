/*
 * Download routine that sends a request in its constructor to fetch a server file into a local
 * path. When the base class reports the request done, OnIsDone sets Message to "Download complete"
 * on success; otherwise it holds the response text or a note that no download handler exists.
 * GetRequest exposes the underlying request.
 */
using Quamelor.BaseDALMERA;

using Prirevo.DataUtil;

using UnityEngine.Networking;



namespace Prirevo.UpdateRoutineUtil
{
    internal class DownloadFileRoutine : UpdateRoutine
    {
        //Settings
        protected bool RefreshAssetDatabase = false;
        
        //State
        protected string PathLocalFull = ""; //PathLocalFull

        
        public DownloadFileRoutine(string pathServerRelative, string pathLocalFull, bool refreshAssetDatabase = false)
        {
            RoutineName = "DownloadFile";
            PathLocalFull = pathLocalFull;
            RefreshAssetDatabase = refreshAssetDatabase;

            www = DataRequests.DownloadFile(pathServerRelative, pathLocalFull);
            www.SendWebRequest();
        }
        
        
        protected override void OnIsDone()
        {
            // Success requires both no error text and a download handler.
            if (www != null && string.IsNullOrEmpty(www.error) && www.downloadHandler != null)
            {
                Message = "Download complete";
            }
            else
            {
                if (www.downloadHandler != null)
                {
                    Message = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                }
                else
                {
                    Message = "DownloadHandler == null";
                }
            }
        }

        public UnityWebRequest GetRequest()
        {
            return www;
        }
    }
}
