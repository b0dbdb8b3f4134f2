/// <summary>
/// Which point of the character a teleport target is for.
/// </summary>
public enum CharacterPositionType
{
	Root,
	Head
}
