using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Geometry
{
	/// <summary>
	/// Where a piece of geometry stands: position and rotation, the scale it was imported with and
	/// the scale it is shown with.
	/// </summary>
	public class GeometryTransformData : ScriptableObject, IJSONSerializable
	{
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		public Vector3 ScaleImport = Vector3.one;
		public Vector3 ScaleDisplay = Vector3.one;

		/// <summary>
		/// Writes the values of the given space onto the transform's local values.
		/// </summary>
		public void GetSpace( Transform transform, TransformSpace space )
		{
			transform.localPosition = Position;
			transform.localRotation = Rotation;
			switch( space )
			{
				case TransformSpace.World:
					transform.localScale = ScaleDisplay;
					break;
				default:
					transform.localScale = Vector3.Scale( ScaleDisplay, ScaleImport );
					break;
			}
		}

		/// <summary>
		/// Places a transform as the data says: position, rotation and import scale.
		/// </summary>
		public void ApplyToTransform( Transform transform )
		{
			transform.localPosition = Position;
			transform.localRotation = Rotation;
			transform.localScale = ScaleImport;
		}

		public JSONNode ToJSON()
		{
			return JSONNode.Parse( JsonUtility.ToJson( this ) );
		}

		public void ParseJSON( JSONNode value )
		{
			JsonUtility.FromJsonOverwrite( value.ToString(), this );
		}
	}
}
