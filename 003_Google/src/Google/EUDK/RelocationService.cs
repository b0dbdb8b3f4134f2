using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// Keeps Unity world coordinates small. Once the camera is farther than RelocationDistance
	/// from the world origin, the origin moves to the camera's place on the globe: PreLocationUpdated
	/// lets each GeoTransform keep its pose on the globe, the plug-in takes the new origin, the rock
	/// node roots are placed anew, and LocationUpdated lets each GeoTransform take its place in the
	/// new world. The camera moves with the plug-in's own GeoTransform.
	/// </summary>
	internal class RelocationService
	{
		internal const double RelocationDistance = 10000.0;

		private readonly EUDKPlugin _plugin;
		private readonly Transform _cameraTransform;
		private readonly Dictionary<Transform, Matrix4x4d> _rocknodeRoots = new Dictionary<Transform, Matrix4x4d>();

		internal event Action PreLocationUpdated;
		internal event Action LocationUpdated;

		internal RelocationService(EUDKPlugin plugin, Transform cameraTransform)
		{
			_plugin = plugin;
			_cameraTransform = cameraTransform;
			CoreService.OnLateUpdate += OnLateUpdate;
		}

		/// <summary>
		/// Registers a rock node's root with its globe-from-mesh transform, to be placed anew on
		/// each relocation.
		/// </summary>
		internal void AddRocknodeRoot(Transform root, Matrix4x4d globeFromMesh)
		{
			_rocknodeRoots[root] = globeFromMesh;
		}

		internal void Destroy()
		{
			CoreService.OnLateUpdate -= OnLateUpdate;
			_rocknodeRoots.Clear();
			PreLocationUpdated = null;
			LocationUpdated = null;
		}

		private void OnLateUpdate()
		{
			if (!EUDKPlugin.PluginIsInitialized || _cameraTransform == null)
			{
				return;
			}
			Vector3 cameraPosition = _cameraTransform.position;
			if (cameraPosition.magnitude > RelocationDistance)
			{
				Relocate(cameraPosition);
			}
		}

		private void Relocate(Vector3d newOrigin)
		{
			double latitude = 0;
			double longitude = 0;
			double altitude = 0;
			CoordinateSpaceTransformations.GetGeoLocationFromWorldPosition(
				newOrigin, ref latitude, ref longitude, ref altitude);

			if (PreLocationUpdated != null)
			{
				PreLocationUpdated();
			}

			Matrix4x4d unityWorldFromGlobe = _plugin.SetUnityWorldSpaceLla(latitude, longitude, altitude);

			foreach (Transform root in _rocknodeRoots.Keys.ToArray())
			{
				if (root == null)
				{
					_rocknodeRoots.Remove(root);
					continue;
				}
				PlaceRocknodeRoot(root, unityWorldFromGlobe * _rocknodeRoots[root]);
			}

			if (LocationUpdated != null)
			{
				LocationUpdated();
			}
		}

		/// <summary>
		/// Places a root as EUDKPlugin places a new rock node: the third column is negated for
		/// Unity's left-handed axes before position, rotation and scale are read.
		/// </summary>
		private static void PlaceRocknodeRoot(Transform root, Matrix4x4d worldFromMesh)
		{
			worldFromMesh.SetColumn(2, -worldFromMesh.GetColumn(2));
			root.position = (Vector3)(Vector3d)worldFromMesh.GetColumn(3);
			root.rotation = worldFromMesh.ToMatrix4x4().GetRotation();
			root.localScale = (Vector3)new Vector3d(
				worldFromMesh.GetColumn(0).magnitude,
				worldFromMesh.GetColumn(1).magnitude,
				worldFromMesh.GetColumn(2).magnitude);
		}
	}
}
