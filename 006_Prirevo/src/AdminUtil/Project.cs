/*
 * Coroutines that create, edit and delete projects and set a project's owner through
 * ProjectUtil.ProjectRequests. Create and edit share CreateEditProject, which builds the JSON body
 * by hand and picks the request by a flag. Each coroutine sends its request, waits for it and
 * passes the result to Core.DebugWebRequest along with the caller's callback.
 */
using System.Collections;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;

using Quamelor.ArchStructureDALMERA;



namespace Prirevo.AdminUtil
{
    public class Project
    {
        /// <summary>
        /// The value as a quoted JSON string, escaped by the JSON writer; null gives "".
        /// </summary>
        static private string JsonString(string value)
        {
            // For example, the input ab"c yields "ab\"c", including the outer quotes.
            return ((JSONNode)(value ?? "")).ToString();
        }

        /// <summary>
        /// Builds the JSON by joining strings; the ID, name and tags go through the JSON writer,
        /// which quotes and escapes them. The tags array must not be null.
        /// </summary>
        static private IEnumerator CreateEditProject(string projectId, string projectName, string[] tags, bool createNew, Delegates.SetString callback = null)
        {
            string FinalData = "";
            FinalData += "{\"ID\": " + JsonString(projectId) + ",";
            FinalData += "\"Name\": " + JsonString(projectName) + ",";
            FinalData += "\"Tags\": [";

            // Each tag is followed by ", ", and the final one is cut off. For example, tags
            // {"a","b"} give ["a", "b"], so the body becomes {"ID": "7","Name": "X","Tags": ["a",
            // "b"]}. An empty array gives [].
            if (tags.Length > 0)
            {
                for (int i = 0; i < tags.Length; i++)
                {
                    FinalData += JsonString(tags[i]) + ", ";
                }
                FinalData = FinalData.Substring(0, FinalData.Length - 2);
            }
            FinalData += "]}";

            if (Core.GetDebuggingEnabled())
            {
                UnityEngine.Debug.LogWarning("Created/Edited ProjectEntry: " + FinalData);
            }

            UnityEngine.Networking.UnityWebRequest www;
            
            // Both branches send the same body; only the request type differs.
            if (createNew)
            {
                www = ProjectUtil.ProjectRequests.CreateProject(FinalData);
            }
            else
            {
                www = ProjectUtil.ProjectRequests.EditProject(FinalData);
            }
            
            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, callback, true);
        }



        static public IEnumerator CreateProject(string projectId, string projectName, string[] tags, Delegates.SetString callback = null)
        {
            // Yielding the inner enumerator makes Unity run it as a nested coroutine, so this one
            // ends when the request is done.
            yield return CreateEditProject(projectId, projectName, tags, true, callback);
        }



        static public IEnumerator EditProject(string projectId, string projectName, string[] tags, Delegates.SetString callback = null)
        {
            yield return CreateEditProject(projectId, projectName, tags, false, callback);
        }



        static public IEnumerator DeleteProject(string projID, Delegates.SetString callback = null)
        {
            UnityEngine.Networking.UnityWebRequest www = ProjectUtil.ProjectRequests.DeleteProject(projID);

            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, callback, true);
        }



        static public IEnumerator SetProjectOwner(long projID, long ownerId, Delegates.SetString callback = null)
        {
            // Produces a body like {"id": 42}, with the owner id as a JSON number.
            JSONNode data = JSONNode.Empty();
            data["id"] = ownerId;

            UnityEngine.Networking.UnityWebRequest www = ProjectUtil.ProjectRequests.SetProjectOwner(projID, data.ToString());

            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, callback, true);
        }
    }
}
