using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// Walks through an image tour: holds the current location, starting at the tour's first one,
	/// and tells its listener each time the location changes.
	/// </summary>
	public class ImageTourNavigator
	{
		public delegate void LocationChanged( ImageTourNavigator navigator );

		protected ImageTourData TourData;
		protected Id<ImageLocationId> CurrentLocationId = Id<ImageLocationId>.Empty;
		protected LocationChanged OnLocationChanged;

		public ImageTourNavigator( ImageTourData tourData, LocationChanged onLocationChanged )
		{
			OnLocationChanged = onLocationChanged;
			SetTourData( tourData );
		}

		public ImageTourData GetTourData()
		{
			return TourData;
		}

		/// <summary>
		/// Keeps the current location when the new tour still has it, else goes to its first one.
		/// </summary>
		public void SetTourData( ImageTourData tourData )
		{
			TourData = tourData;
			if( TourData.Locations.ContainsKey( CurrentLocationId ) )
			{
				return;
			}
			SetCurrentLocation( TourData.Locations.Count > 0 ? TourData.Locations.Keys[ 0 ] : Id<ImageLocationId>.Empty );
		}

		public Id<ImageLocationId> GetCurrentLocationId()
		{
			return CurrentLocationId;
		}

		/// <summary>
		/// Goes to a location of the tour; an id the tour lacks is refused.
		/// </summary>
		public bool SetCurrentLocation( Id<ImageLocationId> id )
		{
			if( id.IsValid && !TourData.Locations.ContainsKey( id ) )
			{
				DBug.Log( "Location not in tour: " + id, "Quamelor.BaseDALMERA.ImageTour.ImageTourNavigator::SetCurrentLocation", VerbosityLevel.Warning );
				return false;
			}
			if( id == CurrentLocationId )
			{
				return true;
			}
			CurrentLocationId = id;
			OnLocationChanged?.Invoke( this );
			return true;
		}
	}
}
