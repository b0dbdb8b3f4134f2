/*
 * Update routine that removes a local directory, polled once per frame. The constructor starts the
 * deletion at once. Check marks the reset only after the directory no longer exists, and from then
 * on RunTimer from the base class decides when the routine reports true.
 */
using System.IO;
using Quamelor.BaseDALMERA.JSON;



namespace Prirevo.UpdateRoutineUtil
{
    internal class DeleteLocalDirectoryRoutine : UpdateRoutine
    {
        //Settings
        protected bool RefreshAssetDatabase = false;

        //IntegrityVariables
        protected bool DirectoryReset = false;

        //State
        protected string PathLocalFull = ""; //PathLocalFull

        
        
        public DeleteLocalDirectoryRoutine(string pathLocalFull, bool refreshAssetDatabase = false)
        {
            RoutineName = "DeleteLocalDirectory";
            PathLocalFull = pathLocalFull;
            RefreshAssetDatabase = refreshAssetDatabase;

            // The deletion starts as soon as the routine is created, not on its first Check.
            DeleteDirectory();
        }
        
        
        
        public override bool Check(float deltaTime)
        {            
            if (CheckFrameValid(deltaTime))
            {
                // On each valid frame, Check returns false until the directory is gone.
                if (!DirectoryReset)
                {
                    if (!Directory.Exists(PathLocalFull))
                    {
                        DirectoryReset = true;
                    }
                }
                else
                {
                    return RunTimer(deltaTime);
                }
            }

            return false;
        }



        protected void DeleteDirectory()
        {
            if (Directory.Exists(PathLocalFull))
            {
                AdminUtil.Data.DeleteDirectoryWithContent(PathLocalFull);
            }
        }
    }
}
