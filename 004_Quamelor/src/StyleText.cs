/// <summary>
/// Which brand text colour BrandPaint gives a text.
/// </summary>
public enum StyleText
{
	none,
	TextColHighlighted,
	TextColActive,
	TextColMid,
	TextColInactive
}
