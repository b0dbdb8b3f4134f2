/*
 * UI node that is active in the World and Model node types. When it becomes active it resets the
 * grid to its default state, and on every switch it starts or stops the project pins to match.
 * Instance finds the node in the scene or creates one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using Quamelor.ArchDALMERA.Project;
using Quamelor.MilaLin.World;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.MilaLin.UI
{
    public class ObjectUiNode : BaseUiNode
    {
        private static ObjectUiNode _inst;
        public static ObjectUiNode Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<ObjectUiNode>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(ObjectUiNode).ToString()).AddComponent<ObjectUiNode>();
                }

                return _inst;
            }
        }

        [Header("Connections")]
        public SpriteRenderer                   Background;
        public Sprite                           BackgroundSprite;
        public PostProcessingProfile            NeutralPost;

        /// <summary>
        /// Entering an EmptyProject or None node therefore disables this node.
        /// </summary>
        protected override List<UiNodeType> LinkedUiNodeTypes => new List<UiNodeType> 
        {
            UiNodeType.World,
            UiNodeType.Model,
        };

        private void Start()
        {
        }

        protected override void ApplyNode()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ObjectViewerNode::ApplyNode", VerbosityLevel.SuperDebug);

            // The grid state is reset only on enable; disabling leaves it as it is.
            if (IsRunning)
            {
                GridManager.Instance.SetGridState(GridStates.Default);
            }
            // Runs on both transitions and passes the new IsRunning.
            PointerCheck.StartStopProjectPins(IsRunning);
        }
    }
}
