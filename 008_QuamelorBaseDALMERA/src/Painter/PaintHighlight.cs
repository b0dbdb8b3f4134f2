using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Shows which material slots of a renderer are selected: an overlay object under it repeats
	/// its mesh with the highlight material on the selected slots and the invisible material on
	/// the others. The overlay carries this component; painting passes it over.
	/// </summary>
	public class PaintHighlight : MonoBehaviour
	{
		public const string OverlayName = "PaintHighlight";

		protected static Material HighlightMaterial;
		protected static Material InvisibleMaterial;

		public static void SetAttributes( Material highlightMaterial, Material invisibleMaterial )
		{
			HighlightMaterial = highlightMaterial;
			InvisibleMaterial = invisibleMaterial;
		}

		public static bool GetAttributesSet()
		{
			return HighlightMaterial != null && InvisibleMaterial != null;
		}

		public static bool GetIsOverlay( Renderer renderer )
		{
			return renderer.GetComponent<PaintHighlight>() != null;
		}

		/// <summary>
		/// Highlights the slots marked true; with none marked the overlay goes.
		/// </summary>
		public static void Show( Renderer renderer, bool[] highlightedSlots )
		{
			Transform overlay = renderer.transform.Find( OverlayName );
			if( !System.Array.Exists( highlightedSlots, highlighted => highlighted ) || !GetAttributesSet() )
			{
				if( overlay != null )
				{
					overlay.gameObject.SetActive( false );
					overlay.SetParent( null, false );
					Destroy( overlay.gameObject );
				}
				return;
			}
			if( overlay == null )
			{
				GameObject overlayObject = new GameObject( OverlayName );
				overlayObject.transform.SetParent( renderer.transform, false );
				overlayObject.AddComponent<PaintHighlight>();
				MeshFilter source = renderer.GetComponent<MeshFilter>();
				overlayObject.AddComponent<MeshFilter>().sharedMesh = source == null ? null : source.sharedMesh;
				overlayObject.AddComponent<MeshRenderer>();
				overlay = overlayObject.transform;
			}
			Material[] slots = new Material[ highlightedSlots.Length ];
			for( int i = 0; i < slots.Length; i++ )
			{
				slots[ i ] = highlightedSlots[ i ] ? HighlightMaterial : InvisibleMaterial;
			}
			overlay.GetComponent<MeshRenderer>().sharedMaterials = slots;
		}
	}
}
