/*
 * A delegate type for a callback that receives an image tour.
 */
namespace Quamelor.BaseDALMERA.ImageTour
{
	public delegate void SetImageTourData_Signature( ImageTourData tour );
}
