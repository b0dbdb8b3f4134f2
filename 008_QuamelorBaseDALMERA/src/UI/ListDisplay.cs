using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A row of a list that only shows something: a text, a title, an icon.
	/// </summary>
	public class ListDisplay : UIBehaviour
	{
		protected Text Text;

		internal void SetUp( string text, float fontSize, FontStyle fontStyle )
		{
			Text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
			Text.text = text;
			Text.fontSize = (int)fontSize;
			Text.fontStyle = fontStyle;
		}

		/// <summary>
		/// Shows the texture on an "Image" child, which it makes the first time; null shows none.
		/// </summary>
		public void SetTexture( Texture2D texture )
		{
			Transform child = transform.Find( "Image" );
			if( child == null )
			{
				child = new GameObject( "Image" ).transform;
				child.SetParent( transform, false );
				child.gameObject.AddComponent<RawImage>();
			}
			RawImage image = child.GetComponent<RawImage>();
			image.texture = texture;
			image.enabled = texture != null;
		}
	}
}
