using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.OBJ
{
	/// <summary>
	/// Reads a Wavefront OBJ file (v, vt, vn, f, o and g lines) into one object with a child per
	/// object or group, each with a mesh, the given material and a box collider around it. Faces
	/// with more than three corners are split into triangles around their first corner. The x axis
	/// is mirrored, from the file's right-handed space into the left-handed scene.
	/// </summary>
	public static class SimpleOBJ
	{
		/// <summary>
		/// Null when the file is missing or holds no face.
		/// </summary>
		public static GameObject LoadOBJFile( string path, Material material, bool recalculateNormals )
		{
			if( !File.Exists( path ) )
			{
				DBug.Log( "OBJ file doesn't exist: " + path, "Quamelor.BaseDALMERA.OBJ.SimpleOBJ::LoadOBJFile", VerbosityLevel.Warning );
				return null;
			}

			List<Vector3> positions = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Vector3> normals = new List<Vector3>();
			List<KeyValuePair<string, List<string[]>>> parts = new List<KeyValuePair<string, List<string[]>>>();
			string partName = Path.GetFileNameWithoutExtension( path );

			foreach( string rawLine in File.ReadAllLines( path ) )
			{
				string[] items = rawLine.Trim().Split( new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries );
				if( items.Length == 0 )
				{
					continue;
				}
				switch( items[ 0 ] )
				{
					case "v":
						positions.Add( new Vector3( -Number( items, 1 ), Number( items, 2 ), Number( items, 3 ) ) );
						break;
					case "vt":
						uvs.Add( new Vector2( Number( items, 1 ), Number( items, 2 ) ) );
						break;
					case "vn":
						normals.Add( new Vector3( -Number( items, 1 ), Number( items, 2 ), Number( items, 3 ) ) );
						break;
					case "o":
					case "g":
						partName = items.Length > 1 ? items[ 1 ] : partName;
						break;
					case "f":
						if( parts.Count == 0 || parts[ parts.Count - 1 ].Key != partName )
						{
							parts.Add( new KeyValuePair<string, List<string[]>>( partName, new List<string[]>() ) );
						}
						parts[ parts.Count - 1 ].Value.Add( items );
						break;
				}
			}

			if( parts.Count == 0 )
			{
				DBug.Log( "OBJ file holds no face: " + path, "Quamelor.BaseDALMERA.OBJ.SimpleOBJ::LoadOBJFile", VerbosityLevel.Warning );
				return null;
			}

			GameObject root = new GameObject( Path.GetFileNameWithoutExtension( path ) );
			foreach( KeyValuePair<string, List<string[]>> part in parts )
			{
				GameObject child = new GameObject( part.Key );
				child.transform.SetParent( root.transform, false );
				Mesh mesh = BuildMesh( part.Key, part.Value, positions, uvs, normals, recalculateNormals );
				child.AddComponent<MeshFilter>().sharedMesh = mesh;
				child.AddComponent<MeshRenderer>().sharedMaterial = material;
				// A box around the part, so that a ray (the pointer's hover and click) can hit it.
				BoxCollider box = child.AddComponent<BoxCollider>();
				box.center = mesh.bounds.center;
				box.size = mesh.bounds.size;
			}
			return root;
		}

		static Mesh BuildMesh( string name, List<string[]> faces, List<Vector3> positions, List<Vector2> uvs, List<Vector3> normals, bool recalculateNormals )
		{
			List<Vector3> meshPositions = new List<Vector3>();
			List<Vector2> meshUvs = new List<Vector2>();
			List<Vector3> meshNormals = new List<Vector3>();
			List<int> triangles = new List<int>();
			Dictionary<string, int> corners = new Dictionary<string, int>();

			foreach( string[] face in faces )
			{
				List<int> faceCorners = new List<int>();
				for( int i = 1; i < face.Length; i++ )
				{
					if( !corners.TryGetValue( face[ i ], out int index ) )
					{
						string[] refs = face[ i ].Split( '/' );
						index = meshPositions.Count;
						meshPositions.Add( positions[ Index( refs, 0, positions.Count ) ] );
						int uv = Index( refs, 1, uvs.Count );
						meshUvs.Add( uv >= 0 ? uvs[ uv ] : Vector2.zero );
						int normal = Index( refs, 2, normals.Count );
						meshNormals.Add( normal >= 0 ? normals[ normal ] : Vector3.zero );
						corners.Add( face[ i ], index );
					}
					faceCorners.Add( index );
				}
				// The mirrored x axis turns the winding around, so each triangle is written reversed.
				for( int i = 1; i + 1 < faceCorners.Count; i++ )
				{
					triangles.Add( faceCorners[ 0 ] );
					triangles.Add( faceCorners[ i + 1 ] );
					triangles.Add( faceCorners[ i ] );
				}
			}

			Mesh mesh = new Mesh();
			mesh.name = name;
			mesh.SetVertices( meshPositions );
			mesh.SetUVs( 0, meshUvs );
			mesh.SetNormals( meshNormals );
			mesh.SetTriangles( triangles, 0 );
			if( recalculateNormals || normals.Count == 0 )
			{
				mesh.RecalculateNormals();
			}
			mesh.RecalculateBounds();
			return mesh;
		}

		static float Number( string[] items, int index )
		{
			return index < items.Length ? float.Parse( items[ index ], CultureInfo.InvariantCulture ) : 0f;
		}

		/// <summary>
		/// The 0-based index of a 1-based (or negative, counted from the end) OBJ reference; -1 for none.
		/// </summary>
		static int Index( string[] refs, int slot, int count )
		{
			if( slot >= refs.Length || refs[ slot ] == "" )
			{
				return -1;
			}
			int value = int.Parse( refs[ slot ], CultureInfo.InvariantCulture );
			return value < 0 ? count + value : value - 1;
		}
	}
}
