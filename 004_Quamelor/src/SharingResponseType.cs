/// <summary>
/// The kinds of share request SharingResponseWindow lists.
/// </summary>
public enum SharingResponseType
{
	AddProject,
	UpdateProject
}
