namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The engine layers the app sorts its objects into (layer 10 holds the model surfaces).
	/// </summary>
	public enum BaseIgLayers
	{
		Default = 0,
		UI = 5,
		PopupIcon = 8,
		SectionIcon = 9,
		ProjectPin = 11,
		ProjectPreviewGeometry = 14
	}
}
