/*
 * Records the most recently awoken Sun in a shared static field, guarding Awake so its body runs
 * once per instance. SetUp runs Awake early and marks the component as set up. Also provides
 * string constants and static default date and time settings.
 */
using UnityEngine;
using Quamelor.BaseDALMERA;
namespace Quamelor.ArchDALMERA.World
{
    public class Sun : MonoBehaviour
    {
        #region Data
        /// <summary>
        /// Static, so the last instance to run Awake replaces any earlier one.
        /// </summary>
        protected static Sun WorldReference;
        /// <summary>
        /// The constants are compile-time values, so these defaults start as "today" and "now" even
        /// though the constants are declared below; being static and not readonly, they can be
        /// reassigned.
        /// </summary>
        public static string DefaultDate = NowDate;
        public static string DefaultTime = NowTime;
        
        public const string NowDate = "today";
        public const string NowTime = "now";
        public const string Nice = "nice";
        #endregion

        #region State Control
        protected bool IsSetUp = false;
        protected bool IsAwoken = false;
        #endregion


        #region Unity functions
        // Use this for initialization
        protected void Awake()
        {
          // Lets both Unity and SetUp call Awake without running its body twice.
          if (IsAwoken)
                return;

            IsAwoken = true;

            WorldReference = this;
        }
        #endregion

        #region set-up functions

        public void SetUp()
        {
            Awake();
            IsSetUp = true;
        }

        #endregion

        #region Dataserializeation & conversion
        #endregion

        #region checks / restrictions

        #endregion

        #region Event Handlers
        #endregion

        #region manipulation Methods
        #endregion

        #region Get/Set methods
        #endregion
    }
}
