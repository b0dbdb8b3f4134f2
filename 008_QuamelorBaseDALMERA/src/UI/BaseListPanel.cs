using System.Collections.Generic;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A panel of lists. Its content is hidden until a list is started (ShowPanel) or something is
	/// added, and again when it is cleared. Each area (ListPanelAreaType) gets its own spawner the
	/// first time it is asked for. The close button shows while a close callback is set.
	/// </summary>
	public class BaseListPanel : MonoBehaviour, IListPanel
	{
		public Raise OnPanelOpen_Delegate;
		public Raise OnPanelClose_Delegate;

		protected bool IsSetUp;
		protected bool IsAwoken;

		protected readonly Dictionary<ListPanelAreaType, ListPanelArea> Areas = new Dictionary<ListPanelAreaType, ListPanelArea>();
		protected Raise CloseCallback;
		protected GameObject ContentObject;
		protected Button CloseButton;
		protected string Title = "";
		protected string Icon = "";

		public bool IsVisible { get; protected set; }

		//  SETUP

		protected void Awake()
		{
			if( IsAwoken )
			{
				return;
			}
			IsAwoken = true;
			EnsureContent();
			GetArea( ListPanelAreaType.Body_Default );
		}

		/// <summary>
		/// Returns false when the panel was set up before.
		/// </summary>
		public virtual bool SetUp()
		{
			Awake();
			if( IsSetUp )
			{
				return false;
			}
			IsSetUp = true;
			return true;
		}

		protected void EnsureContent()
		{
			if( ContentObject != null )
			{
				return;
			}
			ContentObject = new GameObject( "Content" );
			ContentObject.AddComponent<RectTransform>();
			ContentObject.transform.SetParent( transform, false );
			ContentObject.SetActive( false );

			GameObject close = new GameObject( "Close" );
			close.AddComponent<RectTransform>();
			close.transform.SetParent( ContentObject.transform, false );
			CloseButton = close.AddComponent<Button>();
			GameObject icon = new GameObject( "Icon" );
			icon.transform.SetParent( close.transform, false );
			icon.AddComponent<Text>().text = "\uF00D";
			CloseButton.onClick.AddListener( OnClickClose );
			close.SetActive( false );
		}

		//  AREAS

		protected ListPanelArea GetArea( ListPanelAreaType type )
		{
			if( Areas.TryGetValue( type, out ListPanelArea area ) )
			{
				return area;
			}
			EnsureContent();
			GameObject areaObject = new GameObject( GetAreaObjectName( type ) );
			areaObject.AddComponent<RectTransform>();
			areaObject.transform.SetParent( ContentObject.transform, false );
			areaObject.AddComponent<VerticalLayoutGroup>();
			ListSpawner spawner = areaObject.AddComponent<ListSpawner>();
			spawner.Panel = this;
			area = new ListPanelArea( type, spawner );
			spawner.OnElementAddedDelegate += Show;
			Areas.Add( type, area );
			return area;
		}

		protected static string GetAreaObjectName( ListPanelAreaType type )
		{
			switch( type )
			{
				case ListPanelAreaType.Header_Default:
					return "Header";
				case ListPanelAreaType.Body_Default:
					return "Body";
				case ListPanelAreaType.Body_Right:
					return "Right";
				case ListPanelAreaType.FOOTER:
					return "Footer";
				case ListPanelAreaType.borderTop:
					return "Top";
				case ListPanelAreaType.borderBottom:
					return "Bottom";
				default:
					return "None";
			}
		}

		public ListPanelSpawner GetSpawner( ListPanelAreaType area = ListPanelAreaType.Body_Default )
		{
			return GetArea( area ).Spawner;
		}

		public virtual string GetAreaLocationDescription( ListPanelAreaType subPanel )
		{
			return "in diesem Fenster";
		}

		/// <summary>
		/// The first input the user can use, in the order of the areas.
		/// </summary>
		public Selectable GetFirstSelectable()
		{
			foreach( ListPanelArea area in Areas.Values )
			{
				foreach( Selectable selectable in area.Spawner.GetComponentsInChildren<Selectable>() )
				{
					if( selectable.IsInteractable() )
					{
						return selectable;
					}
				}
			}
			return null;
		}

		//  SHOW AND CLEAR

		public virtual void ShowPanel( string title, string icon = "" )
		{
			StartList( title, icon );
		}

		protected virtual void StartList( string title, string icon = "" )
		{
			Title = title ?? "";
			Icon = icon ?? "";
			UiElementSelection.SetLastShownPanel( this );
			Show();
		}

		protected virtual void Show()
		{
			EnsureContent();
			if( IsVisible )
			{
				return;
			}
			IsVisible = true;
			ContentObject.SetActive( true );
			if( OnPanelOpen_Delegate != null )
			{
				OnPanelOpen_Delegate();
			}
		}

		/// <summary>
		/// Removes every entry of every area, forgets the close callback and hides the panel.
		/// </summary>
		public virtual void ClearPanel()
		{
			foreach( ListPanelArea area in Areas.Values )
			{
				area.Spawner.ClearList();
				area.IsUsed = false;
			}
			SetCloseCallback( null );
			IsVisible = false;
			EnsureContent();
			ContentObject.SetActive( false );
		}

		public virtual void ClosePanel()
		{
			ClearPanel();
			if( OnPanelClose_Delegate != null )
			{
				OnPanelClose_Delegate();
			}
		}

		public void SetCloseCallback( Raise callback )
		{
			EnsureContent();
			CloseCallback = callback;
			CloseButton.gameObject.SetActive( callback != null );
		}

		/// <summary>
		/// The close button: the close callback when one is set, else the panel closes.
		/// </summary>
		public void OnClickClose()
		{
			if( CloseCallback != null )
			{
				CloseCallback();
			}
			else
			{
				ClosePanel();
			}
		}
	}
}
