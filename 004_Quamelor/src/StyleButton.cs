/// <summary>
/// Which brand colour block BrandPaint gives a button.
/// </summary>
public enum StyleButton
{
	none,
	ButtonHighlighted,
	ButtonColActive,
	ButtonColUnHighlighted,
	ButtonColInactive
}
