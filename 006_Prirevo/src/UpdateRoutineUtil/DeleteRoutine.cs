/*
 * Sends the server delete request for the given path as soon as it is constructed; the base
 * routine tracks its completion.
 */
using Prirevo.DataUtil;


namespace Prirevo.UpdateRoutineUtil
{
    internal class DeleteRoutine : UpdateRoutine
    {
        public DeleteRoutine(string pathServerRelative)
        {
            RoutineName = "Delete";
            www = DataRequests.DeleteFile(pathServerRelative);
            www.SendWebRequest();
        }
    }
}
