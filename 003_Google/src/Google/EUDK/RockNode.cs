using System;
using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// One tile of the globe (a rock node) in the scene. It is LOADING from the moment its parsing
	/// starts, READY once its object is placed, and REMOVED when a removal arrives while it is still
	/// loading. _ExtraAdditions counts additions of the same path beyond the first; each takes one
	/// removal.
	/// </summary>
	internal class RockNode : IDisposable
	{
		internal enum RockNodeStatus
		{
			LOADING,
			READY,
			REMOVED
		}

		internal NodePath _NodePath;
		internal RockNodeStatus _Status = RockNodeStatus.LOADING;
		internal int _ExtraAdditions;
		internal GameObject _GameObject;
		internal Transform _Transform;
		internal MeshRenderer[] _Renderers = new MeshRenderer[0];

		internal RockNode(NodePath nodePath)
		{
			_NodePath = nodePath;
		}

		/// <summary>
		/// Takes the decoded tile's object, with the renderers of its meshes.
		/// </summary>
		internal void Populate(GameObject node)
		{
			_GameObject = node;
			if (node != null)
			{
				_Transform = node.transform;
				_Renderers = node.GetComponentsInChildren<MeshRenderer>(true);
			}
		}

		/// <summary>
		/// Destroys the tile's object and the meshes under it.
		/// </summary>
		public void Dispose()
		{
			if (_GameObject != null)
			{
				foreach (MeshFilter meshFilter in _GameObject.GetComponentsInChildren<MeshFilter>(true))
				{
					UnityEngine.Object.Destroy(meshFilter.sharedMesh);
				}
				UnityEngine.Object.Destroy(_GameObject);
			}
			_GameObject = null;
			_Transform = null;
			_Renderers = new MeshRenderer[0];
		}
	}
}
