/*
 * Base for UI parts that switch on and off as the viewer moves between node types. Awake
 * subscribes to ViewerNodeMovement's node-type-change event. On each change the node is enabled
 * when the new type is in LinkedUiNodeTypes, and ApplyNode runs only when IsRunning actually
 * flips. Subclasses override the type list and ApplyNode.
 */
using UnityEngine;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.MilaLin.UI {
    public class BaseUiNode : MonoBehaviour
    {
        protected bool          IsRunning;

        /// <summary>
        /// A fresh empty list each time, so a node that does not override it is never enabled.
        /// </summary>
        protected virtual List<UiNodeType> LinkedUiNodeTypes => new List<UiNodeType>();

        #region Set node
        private void Awake ()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.BaseUiNode::Awake", VerbosityLevel.SuperDebug);
            ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate += OnEnterDifferentNode;
        }

        private void OnDestroy ()
        {
            // Checked first because Instance would create a new ViewerNodeMovement object during
            // teardown.
            if (ViewerNodeMovement.GetHasInstance() == false) { return; }
            ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate -= OnEnterDifferentNode;
        }

        protected void OnEnterDifferentNode (UiNodeType type)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.BaseUiNode::OnEnterDifferentNode", VerbosityLevel.SuperDebug);
            EnDisableNode(LinkedUiNodeTypes.Contains(type));
        }

        protected void EnDisableNode(bool doEnable)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.BaseUiNode::EnDisableNode", VerbosityLevel.SuperDebug);

            // IsRunning starts false, so a first disable does nothing and ApplyNode is not called.
            if (IsRunning == doEnable)
            {
                return;
            }

            IsRunning = doEnable;
            ApplyNode();
        }

        protected virtual void ApplyNode()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.BaseUiNode::ApplyNode", VerbosityLevel.SuperDebug);
        }
        #endregion
    }
}
