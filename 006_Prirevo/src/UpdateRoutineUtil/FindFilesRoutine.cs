/*
 * Listing routine that sends the server file-index request in its constructor. GetJSON copies the
 * response text into Message whenever a handler exists, but returns that text only when the
 * request has no error, and "" otherwise. GetMessage returns the same value.
 */
using Quamelor.BaseDALMERA;
using Prirevo.DataUtil;



namespace Prirevo.UpdateRoutineUtil
{
    internal class FindFilesRoutine : UpdateRoutine
    {
        public override string GetMessage()
        {
            return GetJSON();
        }
        
        
        public FindFilesRoutine(string pathServerRelative, bool includeSubDir = false)
        {
            RoutineName = "FindFile";
            www = DataRequests.FindFile(pathServerRelative, includeSubDir);
            www.SendWebRequest();
        }



        public string GetJSON()
        {
            string DirInfoString = "";
            
            if (www.downloadHandler != null)
            {
                Message = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");

                if (string.IsNullOrEmpty(www.error))
                {
                    DirInfoString = Message;
                }
            }

            return DirInfoString;
        }
    }
}
