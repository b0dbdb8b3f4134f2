/*
 * Talks to the server's microsite endpoints for a project. MicrositeRequests builds the list,
 * create, edit and delete requests, each carrying the session cookie from Account, so a session
 * must exist first. Microsite creates a microsite record from a name, type and contact email. It
 * uploads the content either as a directory or as a single zip file. The zip path must create
 * first and upload second, because the upload target is derived from the new microsite's Id.
 */
using Prirevo.AccountUtil;
using Prirevo.AdminUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prirevo.MicrositeUtil
{
    internal class MicrositeRequests
    {
        internal static UnityWebRequest ListRequest(long projectId, MicrositeType micrositeType)
        {
            // The type enum's name becomes the last path segment.
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/projects/" + projectId + "/microsites/" + micrositeType.ToString());
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest CreateRequest(long projectId, string micrositeMetadata)
        {
            // Put attaches the JSON string as a raw body; switching the method to POST keeps that
            // raw body instead of the form encoding UnityWebRequest.Post would apply.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/projects/" + projectId + "/microsites", micrositeMetadata);
            www.method = "POST";
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }

        internal static UnityWebRequest EditRequest(long micrositeId, string micrositeMetadata)
        {
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/microsites/" + micrositeId, micrositeMetadata);
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }

        internal static UnityWebRequest DeleteRequest(long micrositeId)
        {
            UnityWebRequest www = UnityWebRequest.Delete(Core.GetServerPath() + "/microsites/" + micrositeId);
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }
    }

    public class Microsite
    {
        /// <summary>
        /// Posts the new microsite's type, name and contact email. On success the reply's data node
        /// is parsed into a new MicrositeMetadata for the callback; on error the callback is not
        /// called.
        /// </summary>
        public static IEnumerator CreateMicrosite(string micrositeName, MicrositeType micrositeType, string contactEmail, Id<ProjectId> projectId, SetMicrositeMetadata callback = null)
        {
            JSONNode INData = JSONNode.Empty();
            INData["type"] = micrositeType.ToString();
            INData["name"] = micrositeName.ToString();
            INData["contactEmail"] = contactEmail.ToString();
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Microsite.Upload: Sent data: " + INData.ToString());
            }

            UnityWebRequest www = MicrositeRequests.CreateRequest((long)projectId, INData.ToString());
            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, null, true);
            if (string.IsNullOrEmpty(www.error))
            {
                JSONNode dataNode = JSONNode.Parse(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                // Mirrors the server's id under the key Id as well before the node goes to
                // ParseJSON.
                dataNode["data"]["Id"] = dataNode["data"]["id"];
                MicrositeMetadata micrositeMetadata = ScriptableObject.CreateInstance<MicrositeMetadata>();
                micrositeMetadata.ParseJSON(dataNode["data"]);
                callback?.Invoke(micrositeMetadata);
            }
        }

        /// <summary>
        /// Uploads a local directory to the web folder of an existing microsite, so the metadata
        /// must already carry its Id.
        /// </summary>
        public static IEnumerator UploadMicrosite(MicrositeMetadata micrositeMetadata, Id<ProjectId> projectId, string pathLocalRoot, Quamelor.BaseDALMERA.Delegates.SetString callback = null, Quamelor.BaseDALMERA.Delegates.SetString progressCallback = null)
        {
            string directoryPath = ProjectPath.GetProjectMicrositeWeb(projectId, micrositeMetadata.Id, false);
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.MicrositeUtil.Microsite::Upload: DirectoryPath: " + directoryPath);
            }

            yield return Core.StartCoroutine(Data.UploadDirectory(directoryPath, pathLocalRoot, true, true, callback, progressCallback));
        }

        /// <summary>
        /// Creates the microsite, then uploads the zip file's bytes to its web path. A missing
        /// local file or a failed creation ends the routine early without calling back.
        /// </summary>
        public static IEnumerator UploadMicrosite_Zip(string micrositeName, MicrositeType micrositeType, string contactEmail, Id<ProjectId> projectId, string pathLocal, SetMicrositeMetadata callback = null)
        {
            if (!System.IO.File.Exists(pathLocal))
            {
                yield break;
            }

            Quamelor.BaseDALMERA.Delegates.CallbackData<MicrositeMetadata> callbackMicrosite = new Quamelor.BaseDALMERA.Delegates.CallbackData<MicrositeMetadata>();
            yield return CreateMicrosite(micrositeName, micrositeType, contactEmail, projectId, callbackMicrosite.SetData);

            MicrositeMetadata micrositeMetadata = callbackMicrosite.GetData();
            if (micrositeMetadata == null)
            {
                yield break;
            }

            string pathWeb = ProjectPath.GetProjectMicrositeWeb(projectId, micrositeMetadata.Id, true);
            Quamelor.BaseDALMERA.Delegates.CallbackData<string> callbackUploadString = new Quamelor.BaseDALMERA.Delegates.CallbackData<string>();

            // An empty upload result ends the routine before the callback.
            yield return Core.StartCoroutine(Data.UploadFile(pathWeb, System.IO.File.ReadAllBytes(pathLocal), callbackUploadString.SetData));
            if (string.IsNullOrEmpty(callbackUploadString.GetData()))
            {
                yield break;
            }

            callback?.Invoke(micrositeMetadata);
        }

    }
}
