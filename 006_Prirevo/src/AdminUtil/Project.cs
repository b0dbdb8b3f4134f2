using System.Collections;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;

using Quamelor.ArchStructureDALMERA;



namespace Prirevo.AdminUtil
{
    /// <summary>
    /// Creates, edits, deletes and reassigns projects on the server.
    /// </summary>
    public class Project
    {
        static private string EscapeJson(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Builds the JSON by joining strings, escaping quotes and backslashes in the ID,
        /// name and tags. The tags array must not be null.
        /// </summary>
        static private IEnumerator CreateEditProject(string projectId, string projectName, string[] tags, bool createNew, Delegates.SetString callback = null)
        {
            string FinalData = "";
            FinalData += "{\"ID\": \"" + EscapeJson(projectId) + "\",";
            FinalData += "\"Name\": \"" + EscapeJson(projectName) + "\",";
            FinalData += "\"Tags\": [";

            if (tags.Length > 0)
            {
                for (int i = 0; i < tags.Length; i++)
                {
                    FinalData += "\"" + EscapeJson(tags[i]) + "\", ";
                }
                // Removes the trailing ", " after the last tag, e.g. "\"a\", \"b\", " becomes
                // "\"a\", \"b\"".
                FinalData = FinalData.Substring(0, FinalData.Length - 2);
            }
            FinalData += "]}";

            if (Core.GetDebuggingEnabled())
            {
                UnityEngine.Debug.LogWarning("Created/Edited ProjectEntry: " + FinalData);
            }

            UnityEngine.Networking.UnityWebRequest www;
            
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
            JSONNode data = JSONNode.Empty();
            data["id"] = ownerId;

            UnityEngine.Networking.UnityWebRequest www = ProjectUtil.ProjectRequests.SetProjectOwner(projID, data.ToString());

            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, callback, true);
        }
    }
}
