using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A canvas that is shown or hidden as a whole. While one of its dominant canvases is visible,
	/// nothing on it takes input. A canvas marked as warning is drawn above the others until it
	/// is hidden.
	/// </summary>
	public class BaseCanvas : MonoBehaviour
	{
		public const int WarningSortingOrder = 100;

		protected readonly List<BaseCanvas> DominantCanvases = new List<BaseCanvas>();
		protected readonly List<BaseCanvas> DominatedCanvases = new List<BaseCanvas>();
		protected int DefaultSortingOrder;

		public bool IsVisible
		{
			get { return GetCanvas().enabled; }
		}

		public bool IsMarkedAsWarning { get; protected set; }

		protected Canvas GetCanvas()
		{
			Canvas canvas = GetComponent<Canvas>();
			if( canvas == null )
			{
				canvas = gameObject.AddComponent<Canvas>();
				DefaultSortingOrder = canvas.sortingOrder;
			}
			return canvas;
		}

		protected CanvasGroup GetGroup()
		{
			return GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
		}

		public void ShowHide( bool doShow )
		{
			GetCanvas().enabled = doShow;
			if( !doShow && IsMarkedAsWarning )
			{
				IsMarkedAsWarning = false;
				GetCanvas().sortingOrder = DefaultSortingOrder;
			}
			foreach( BaseCanvas dominated in DominatedCanvases )
			{
				dominated.RefreshInteraction();
			}
		}

		public void MarkAsWarning()
		{
			IsMarkedAsWarning = true;
			GetCanvas().sortingOrder = WarningSortingOrder;
		}

		public void AddRemoveDominantCanvas( BaseCanvas canvas, bool doAdd )
		{
			if( doAdd && !DominantCanvases.Contains( canvas ) )
			{
				DominantCanvases.Add( canvas );
				canvas.DominatedCanvases.Add( this );
			}
			else if( !doAdd )
			{
				DominantCanvases.Remove( canvas );
				canvas.DominatedCanvases.Remove( this );
			}
			RefreshInteraction();
		}

		protected void RefreshInteraction()
		{
			bool blocked = DominantCanvases.Exists( canvas => canvas != null && canvas.IsVisible );
			GetGroup().interactable = !blocked;
		}
	}
}
