/// <summary>
/// Which brand background colour BrandPaint gives an image.
/// </summary>
public enum StyleBackground
{
	none,
	BackgrColHighlighted,
	BackgrColActive,
	BackgrColSelected,
	BackgrColMid,
	BackgrColInactive
}
