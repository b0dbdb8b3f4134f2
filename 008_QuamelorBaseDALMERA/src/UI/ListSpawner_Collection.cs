using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.ImageTour;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The spawner of a panel that shows a collection of entries side by side (the vertical panel).
	/// </summary>
	public class ListSpawner_Collection : ListSpawner
	{
		/// <summary>
		/// A button for each image location of the navigator's tour, by the name of its info (else
		/// its own name, else its image's file name); a click takes the navigator there. The
		/// current location is shown selected.
		/// </summary>
		public void AddRenderer_ImageLocation( ImageTourNavigator navigator )
		{
			ImageTourData tour = navigator.GetTourData();
			foreach( var entry in tour.Locations )
			{
				Id<ImageLocationId> locationId = entry.Key;
				ImageLocationData location = entry.Value;
				InfoData info = location.GetInfo();
				string label = info != null && !string.IsNullOrEmpty( info.DisplayName ) ? info.DisplayName : location.name;
				if( string.IsNullOrEmpty( label ) && location.GetGeometry() != null )
				{
					label = System.IO.Path.GetFileNameWithoutExtension( location.GetGeometry().GetFileName() );
				}
				AddButton( "\uF03E", label, delegate { navigator.SetCurrentLocation( locationId ); }, null, 0f, DefaultFontSize, locationId == navigator.GetCurrentLocationId() );
			}
		}
	}
}
