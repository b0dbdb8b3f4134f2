/*
 * Builds, but does not send, UnityWebRequests for the server's directory and file endpoints:
 * listing a directory, uploading, downloading into a local file and deleting. Each URL is the
 * server base path, then the endpoint, then the server-relative path, and each request carries the
 * account cookie. The callers send the request and read what comes back.
 */
using UnityEngine;
using UnityEngine.Networking;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data.Web;

namespace Prirevo.DataUtil
{
    internal class DataRequests
    {
        // pathReal: Does not exist atp, relative/absolute are the same.
        internal static UnityWebRequest FindFile(string pathServerRelative, bool includeSubDir)
        {
            // The recursive flag is always sent, as the text true or false, so the path /maps with
            // includeSubDir set gives .../directory/maps?recursive=true.
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/directory" + pathServerRelative + "?recursive=" + (includeSubDir ? "true" : "false"));
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest UploadFile(string pathServerRelative, byte[] fileData)
        {
            WWWForm form = new WWWForm();
            // The bytes go into a multipart form field named file, which also uses file as its
            // file name.
            form.AddBinaryData("file", fileData, "file", "application/octet-stream");
            
            UnityWebRequest www = UnityWebRequest.Post(Core.GetServerPath() + "/file" + pathServerRelative, form);
            
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
        
        internal static UnityWebRequest DownloadFile(string pathServerRelative, string pathLocalFull)
        {
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/file" + pathServerRelative);
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            byte[] buffer = new byte[DownloadHandlerFile_Prealloc.BufferSize_Optimal];
            // The reply is aimed at pathLocalFull through DownloadHandlerFile_Prealloc, not at a
            // text buffer, and the handler is given a buffer of its own BufferSize_Optimal length.
            www.downloadHandler = new DownloadHandlerFile_Prealloc(pathLocalFull, buffer);
            return www;
        }
        
        internal static UnityWebRequest DeleteFile(string pathServerRelative)
        {
            UnityWebRequest www = UnityWebRequest.Delete(Core.GetServerPath() + "/file" + pathServerRelative);
            // UnityWebRequest.Delete attaches no download handler, so a buffer is added to keep
            // the server's reply readable.
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
    }
}
