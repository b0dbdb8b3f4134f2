namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A list panel on a canvas of its own (a dialog): the canvas shows with the list and hides
	/// when the panel is cleared. Its right-hand area is the config area.
	/// </summary>
	public class BaseListCanvas : BaseListPanel
	{
		protected BaseCanvas _controlledCanvas;

		public BaseCanvas ControlledCanvas
		{
			get
			{
				if( !_controlledCanvas )
				{
					_controlledCanvas = GetComponent<BaseCanvas>();
					if( !_controlledCanvas )
					{
						_controlledCanvas = gameObject.AddComponent<BaseCanvas>();
						_controlledCanvas.ShowHide( IsVisible );
					}
				}
				return _controlledCanvas;
			}
		}

		public ListPanelArea ConfigArea
		{
			get { return GetArea( ListPanelAreaType.Body_Right ); }
		}

		protected override void Show()
		{
			base.Show();
			ControlledCanvas.ShowHide( true );
		}

		public override void ClearPanel()
		{
			base.ClearPanel();
			ControlledCanvas.ShowHide( false );
		}
	}
}
