/*
 * A model component that keeps a world-space and a geometry-space transformer bound to one shared
 * transform data object. OnBuild sets both up against the controller's scene transform. OnClear
 * binds them to a fresh empty data instance, and OnApplyData binds them to the model's stored
 * transform data.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Project
{
	/// <summary>
	/// ModelTransformer Model
	/// </summary>
	public class ModelTransformer : ModelComponent, IControllerTransformer
	{
		protected override ProjectStates[] PossibleRequirements
		{
			get
			{
				return new ProjectStates[] { ProjectStates.ConnectionsLocked };
			}
		}

		public GeometryTransformer WorldSpace = new GeometryTransformer();
		public GeometryTransformer GeometrySpace = new GeometryTransformer();

		public Transform GetWorldTransform()
		{
			return WorldSpace.GetTransform();
		}

		/// <summary>
		/// Both spaces are always linked to the same instance, so they read from one data source.
		/// </summary>
		private void LinkData(GeometryTransformData data) {
			WorldSpace.LinkData(data);
			GeometrySpace.LinkData(data);
		}

		protected override void OnBuild(BaseController controller)
		{
			// Setup link geometry
			WorldSpace.SetUp(TransformSpace.World, controller.GetSceneTransform());
			GeometrySpace.SetUp(TransformSpace.Geometry, controller.GetSceneTransform());
		}

		protected override void OnRemove()
		{
		}

		protected override void OnClear()
		{
			// A new empty instance replaces whatever data was linked before, rather than leaving
			// the transformers unlinked.
			LinkData(ScriptableObject.CreateInstance<GeometryTransformData>());
		}

		protected override void OnGatherData()
		{
		}

		public override IEnumerator OnApplyData()
		{
			DBug.Log("", VerbosityLevel.DEVELOPMENT);

			LinkData(ModelController.Data.TransformData);

			yield break;
		}

		protected override void OnSaveData()
		{
		}
	}
}
