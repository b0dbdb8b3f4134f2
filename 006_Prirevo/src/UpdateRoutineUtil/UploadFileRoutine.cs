/*
 * Upload routine that sends fileData to the server path in its constructor, logging warnings
 * around creating and sending the request; the base routine tracks when it completes.
 */
using UnityEngine;
using UnityEngine.Networking;



using Prirevo.DataUtil;



namespace Prirevo.UpdateRoutineUtil
{
    internal class UploadFileRoutine : UpdateRoutine
    {
        public UploadFileRoutine(string pathServerRelative, byte[] fileData)
        {
            Debug.LogWarning("UploadFileRoutine.");
            RoutineName = "UploadFile";
            www = DataRequests.UploadFile(pathServerRelative, fileData);
            Debug.LogWarning("Request created.");
            www.SendWebRequest();
            Debug.LogWarning("Request sent.");
        }
    }
}
