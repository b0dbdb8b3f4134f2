/*
 * Wraps a DeleteRoutine for an upload path on the server. Check forwards each valid frame to the
 * inner routine until it returns true, then hands over to RunTimer. Callers treat a true result
 * from Check as finished.
 */
namespace Prirevo.UpdateRoutineUtil
{
    internal class DeleteUploadRoutine : UpdateRoutine
    {
        //Subroutines
        protected DeleteRoutine Routine;

        //IntegrityVariables
        protected bool DirectoryDeleted = false;

        //State
        protected string PathServerUpload = "";

        
        
        public DeleteUploadRoutine(string pathServerUpload)
        {
            RoutineName = "DeleteUpload";
            PathServerUpload = pathServerUpload;

            // The inner routine, and so its request, has to exist before the first Check, which
            // calls it without a null test.
            OnStart();
        }
        
        
        
        public override bool Check(float deltaTime)
        {
            if (CheckFrameValid(deltaTime))
            {
                if (!DirectoryDeleted)
                {
                    if (Routine.Check(deltaTime))
                    {
                        DirectoryDeleted = true;
                    }
                }
                else
                {
                    return RunTimer(deltaTime);
                }
            }

            return false;
        }

        protected void OnStart()
        {
            Routine = new DeleteRoutine(PathServerUpload);
        }
    }
}
