/*
 * Loads the project's model asset bundle as a coroutine, indexes its prefabs into a
 * name-to-GameObject table, and builds a material library from the same bundle. OnApplyData runs
 * Load, which waits for BundleLoader, reads the bundle back under the key "model", fills
 * SourceMeshes and UserMaterials, and only then moves the state machine to BundleLoaded.
 * CreateMeshInstance later hands SourceMeshes to a MeshGeometry, so it only has meshes to work
 * with after that state is reached. OnClear empties the table and destroys the library.
 */
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.BaseDALMERA;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data.Materials;

namespace Quamelor.ArchDALMERA.Project
{
    public class Bundle : ProjectComponent
    {
        /// <summary>
        /// Passed straight to BundleLoader.LoadBundle as its async flag.
        /// </summary>
        bool Async = false;

        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.FullDataMayBeLoaded};

        /// <summary>
        /// Keyed by the id FindModelsInBundle cuts out of each prefab path; after a load it is
        /// never empty.
        /// </summary>
        Dictionary<string, GameObject> SourceMeshes = new Dictionary<string, GameObject>();
        MaterialLibrary UserMaterials;

        public MaterialLibrary GetUserMaterials() { return UserMaterials;  }

        IEnumerator Load()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.Bundle::Load", VerbosityLevel.MORE_INFORMATION);
            yield return StartCoroutine(BundleLoader.LoadBundle(ProjectPath.GetNameOfModelBundle(),ProjectController.ProjectInstance.GetPathLocalRoot() + ProjectPath.GetModelBundle(ProjectController.ProjectInstance.GetProjectData()),Async));
            var bundle = BundleLoader.GetBundle("model");
            LoadAssetsFromModelBundle(bundle);
            // Set last so components requiring BundleLoaded find the mesh table already filled.
            yield return StartCoroutine(ProjectController.ProjectInstance.ComponentStateMachine.SetState(ProjectStates.BundleLoaded, true));
        }
        void LoadAssetsFromModelBundle(AssetBundle bundle)
        {
            if (bundle == null)
            {
                Debug.LogWarning("ArchDALMERA.Project.Loader::LoadAssetsFromModelBundle: Bundle is null!");
                return;
            }

            var assetIndex = bundle.GetAllAssetNames();
            LoadSourceMeshesFromModelBundle(bundle, assetIndex);
            UserMaterials = MaterialLibrary.CreateInstanceFromAssetBundle(bundle);
            UserMaterials.LibraryName = "3D Modell";
        }
        private void LoadSourceMeshesFromModelBundle(AssetBundle bundle, string[] assetIndex)
        {
            var models = FindModelsInBundle(assetIndex);

            SourceMeshes.Clear();

            foreach (string model in models)
            {

                var loadedAsset = bundle.LoadAsset<GameObject>(model);
                // Dictionary.Add throws on a repeated key, so two prefabs whose paths end in the
                // same name after prefabs/ cannot both be loaded.
                SourceMeshes.Add(model, loadedAsset);
            }
            // A bundle without prefabs still yields one entry, an empty GameObject named Model00,
            // which is created in the scene.
            if (SourceMeshes.Count == 0) { var model = "Model00"; SourceMeshes.Add(model, new GameObject(model)); }
        }
        private List<string> FindModelsInBundle(string[] assetPaths)
        {
            var modelIds = new List<string>();

            foreach (string path in assetPaths)
            {
                if (path.EndsWith(".prefab"))
                {
                    // Example: "assets/prefabs/wall.prefab" gives start 7 + 8 = 15 and end 26 - 7
                    // = 19, so the id is "wall". Without "prefabs/", IndexOf returns -1 and start
                    // becomes 7.
                    int start = path.IndexOf("prefabs/") + "prefabs/".Length;
                    int end = path.Length - ".prefab".Length;
                    string id = path.Substring(start, end - start);
                    modelIds.Add(id);
                }
            }

            return modelIds;
        }
        public GameObject CreateMeshInstance(MeshGeometry mesh)
        {
            return mesh.InstantiateMesh(SourceMeshes);
        }

        ///////// COMPONENT METHODS
        protected override void OnSetUp(BaseController controller) { base.OnSetUp(controller);}
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear()
        {
            SourceMeshes.Clear();
            if (UserMaterials != null) Destroy(UserMaterials);
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.Bundle::OnApplyData", VerbosityLevel.MORE_INFORMATION);
            yield return Load();
        }
        protected override void OnSaveData() { }
    }
}
