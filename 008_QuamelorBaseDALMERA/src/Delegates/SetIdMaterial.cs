using Quamelor.BaseDALMERA.Data.Materials;

namespace Quamelor.BaseDALMERA.Delegates
{
	/// <summary>
	/// Hands on a material, e.g. the one a browser made.
	/// </summary>
	public delegate void SetIdMaterial( IdMaterial material );
}
