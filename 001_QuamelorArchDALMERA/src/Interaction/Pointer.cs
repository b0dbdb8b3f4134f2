/*
 * Records the most recently awoken Pointer in a shared static field. Awake runs its body once per
 * instance, guarded by IsAwoken. SetUp calls Awake itself, so a caller can initialise the
 * component before Unity does, and then marks it as set up.
 */
using UnityEngine;

using Quamelor.BaseDALMERA;
namespace Quamelor.ArchDALMERA.Interaction
{
    public class Pointer : MonoBehaviour
    {
        #region Data
        /// <summary>
        /// Static, so all instances share it; the last instance to run Awake replaces any earlier
        /// one.
        /// </summary>
        protected static Pointer WorldReference;
  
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
