/*
 * Timer-only routine: Check returns true only on a valid frame on which RunTimer also does.
 */
using System;

namespace Prirevo.UpdateRoutineUtil
{
    [Serializable]
    public class WaitRoutine : UpdateRoutine
    {
        public WaitRoutine()
        {
            RoutineName = "Wait";
        }
        
        public override bool Check(float deltaTime)
        {
            return CheckFrameValid(deltaTime) && RunTimer(deltaTime);
        }
    }
}
