/*
 * Base for polled network routines. An owner calls Check each frame, and once the request has
 * finished the routine counts WaitDuration of clamped frame time before marking itself done.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;

namespace Prirevo.UpdateRoutineUtil
{
    [Serializable]
    public class UpdateRoutine
    {
        public string RoutineName = "";

        public float WaitDuration = 1f;

        protected UnityWebRequest www;

        protected string Message = "";

        public float DelayTimer = 0;
        public bool IsDone = false;

        public bool GetIsDone()
        {
            return IsDone;
        }

        public virtual string GetMessage()
        {
            return Message;
        }

        public void Abort()
        {
            if (www != null)
            {
                www.Abort();
                www.Dispose();
                www = null;
            }
        }

        protected virtual void OnIsDone()
        {
        }

        protected bool CheckFrameValid(float deltaTime)
        {
            // Frames longer than 0.2 seconds are skipped entirely, and a finished routine never
            // runs again.
            if (IsDone || deltaTime > 0.2f)
            {
                return false;
            }

            return true;
        }

        protected bool RunTimer(float deltaTime)
        {
            DelayTimer += deltaTime;
            if (DelayTimer >= WaitDuration)
            {
                if (SetDone())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// OnIsDone runs before IsDone is set. A second call only logs a warning and returns false,
        /// so Check reports true once.
        /// </summary>
        bool SetDone()
        {
            if (IsDone)
            {
                Debug.LogWarning("Already complete");
                return false;
            }

            OnIsDone();
            IsDone = true;
            return true;
        }

        /// Check if this routine has finished. 
        /// Returns true once the download is done and the wait duration has passed.
        public virtual bool Check(float deltaTime)
        {
            if (CheckFrameValid(deltaTime))
            {
                if (www != null && www.isDone)
                {
                    // Each frame adds at most 1/60 second: with WaitDuration 1 at 30 fps the wait
                    // takes 60 frames, about two seconds.
                    float reduced = Mathf.Min(deltaTime, 1f / 60f);
                    if (RunTimer(reduced))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
