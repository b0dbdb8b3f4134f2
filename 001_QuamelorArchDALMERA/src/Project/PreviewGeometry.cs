/*
 * Shows a project's preview model, loaded from an OBJ file in the project's local folder and
 * coloured with the preview colour stored in the project dataslot. Applying data spawns it,
 * OnClear removes it, and the static DeSpawnAll switches every preview in the scene at once.
 * OnUnHover repaints the spawned object with a fresh material, blending the project colour towards
 * the hover colour while hovered.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;

using System.Collections;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class PreviewGeometry : ProjectComponent
    {
        [Header("Connections")]
        public GameObject SpawnedObject;

        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.PreviewMayBeDisplayed };

        protected Color HoverColor = Color.white;
        protected float HoverColorStrength = 1;
        protected bool IsHovered = false;

        public bool GetIsSpawned() { return SpawnedObject != null; }

        public Color GetProjectColor()
        {
            return ProjectController.GetProjectDatabase().ProjectDataslot.PreviewData.Color;
        }
        public void OnUnHover(bool isHovered)
        {
            // Repainting only happens when the hover state actually changes.
            if (IsHovered == isHovered) return;
            IsHovered = isHovered;
            Color color = GetProjectColor();
            // Lerp with t = HoverColorStrength = 1 returns HoverColor itself, so a hovered preview
            // turns pure white; at 0.5 it would sit halfway between the two colours.
            if (isHovered) { color = Color.Lerp(color, HoverColor, HoverColorStrength); }
            Material material = GetMaterial(color);
            MaterialPainter.Paint(SpawnedObject, new IdMaterial(material));
        }
        /// <summary>
        /// Builds a new Material on each call from the preview shader and sets its _Color; returns
        /// null if ProjectSpawner has no shader.
        /// </summary>
        private Material GetMaterial(Color color)
        {
            Shader shader = ProjectSpawner.GetPreviewModelShader();
            if (shader == null)
            {
                Debug.LogWarning("Quamelor.ArchDALMERA.Project.PreviewGeometry::Spawn: Shader doesn't exist!");
                return null;
            }
            Material material = new Material(shader);
            material.SetColor("_Color", color);
            return material;
        }

        /// <summary>
        /// FindObjectsOfType finds only active objects; spawning is limited to instances whose
        /// IsLoaded is set, while removal applies to all of them.
        /// </summary>
        public static void DeSpawnAll(bool doSpawn)
        {
            foreach (PreviewGeometry instance in FindObjectsOfType<PreviewGeometry>()) { if (doSpawn && instance.IsLoaded) { instance.DeSpawn(true); } else if (!doSpawn) { instance.DeSpawn(false); } }
        }
        public void DeSpawn(bool doSpawn)
        {
            // No-op when the spawned state already matches doSpawn.
            if (GetIsSpawned() == doSpawn) return;

            DBug.Log(doSpawn, "Quamelor.ArchDALMERA.Project.PreviewGeometry::DeSpawn", VerbosityLevel.MORE_INFORMATION);
            if (doSpawn)
            {
                var assetsFolder = ProjectController.ProjectInstance.GetPathLocalRoot();
                var modelPath = ProjectPath.GetPreviewModel(ProjectController.ProjectInstance.GetProjectData());

                Color color = ProjectController.GetProjectDatabase().ProjectDataslot.PreviewData.Color;

                Material material = GetMaterial(color);

                // The path is the project's local root joined with its preview model path.
                SpawnedObject = BaseDALMERA.OBJ.SimpleOBJ.LoadOBJFile(assetsFolder + modelPath, material, true); 
                GameObjectHelper.SetLayerRecursively(SpawnedObject, (int)BaseDALMERA.UI.BaseIgLayers.ProjectPreviewGeometry);
                DBug.Log("Spawned", "Quamelor.ArchDALMERA.Project.PreviewGeometry::DeSpawn", VerbosityLevel.MORE_INFORMATION);

                // Parenting is skipped when the OBJ load returns null.
                if (SpawnedObject != null)
                {
                    // worldPositionStays false keeps the model's local transform relative to the
                    // project's geometry space.
                    SpawnedObject.transform.SetParent(ProjectController.ProjectTransformer.GeometrySpace.GetTransform(), false);
                    DBug.Log("Parented", "Quamelor.ArchDALMERA.Project.PreviewGeometry::DeSpawn", VerbosityLevel.MORE_INFORMATION);
                }
            }
            else
            {
                Destroy(SpawnedObject);
                SpawnedObject = null;
            }
        }
        protected override void OnSetUp(BaseController controller) { base.OnSetUp(controller); }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear() 
        {
            DeSpawn(false); 
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            // Spawns unconditionally on apply; the guard in DeSpawn prevents a second copy.
            DeSpawn(true);
            yield break;
        }
        protected override void OnSaveData() { }
    }
}
