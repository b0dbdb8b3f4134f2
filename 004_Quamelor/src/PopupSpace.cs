/// <summary>
/// Where a popup icon is placed: in the model, on an image or in a panorama.
/// </summary>
public enum PopupSpace
{
	Model,
	Img,
	Pano
}
