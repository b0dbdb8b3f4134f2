/// <summary>
/// The brands BrandManager holds a Branding for; None until one is selected.
/// </summary>
public enum BrandType
{
	None,
	Quamelor,
	Draronia
}
