using System;
using Google.EUDK;
using Quamelor.BaseDALMERA.Data;
using Quamelor.MilaLin.World;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>
	/// The geo map (G9) from the start, and the geo conversions it places pins with: 003's
	/// GeoTransform and CoordinateSpaceTransformations over the native plug-in, started as
	/// GeoPlacement starts it.
	/// </summary>
	public class GeoTests
	{
		const double A = 6378137.0;
		const double F = 1.0 / 298.257223563;

		/// <summary>A character with a camera, a GeoTransform at the place, and the plug-in.</summary>
		static GameObject StartPlugin(double latitude, double longitude, double altitude)
		{
			GameObject character = new GameObject("Character");
			new GameObject("Camera", typeof(Camera)).transform.SetParent(character.transform, false);
			character.AddComponent<GeoTransform>().SetGeoLocation(latitude, longitude, altitude);
			character.AddComponent<EUDKPlugin>();
			Assert.True(EngineLoop.RunUntil(() => EUDKPlugin.PluginIsInitialized, 5f));
			return character;
		}

		/// <summary>Earth-centred WGS84 coordinates, for distances independent of the plug-in.</summary>
		static Vector3d Ecef(double latitude, double longitude, double altitude)
		{
			double phi = latitude * Math.PI / 180.0, lambda = longitude * Math.PI / 180.0;
			double e2 = F * (2.0 - F);
			double n = A / Math.Sqrt(1.0 - e2 * Math.Sin(phi) * Math.Sin(phi));
			return new Vector3d((n + altitude) * Math.Cos(phi) * Math.Cos(lambda),
				(n + altitude) * Math.Cos(phi) * Math.Sin(lambda), (n * (1.0 - e2) + altitude) * Math.Sin(phi));
		}

		static double Distance(Vector3d a, Vector3d b)
		{
			return Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		// G9: the start switches the geo map on: the plug-in runs on the character, and each
		// project's pin stands at the project's latitude and longitude, as far from the other pin
		// and in the direction the globe puts it; a restart, which with the geo map on reopens the
		// app, stops the plug-in as the app quits.
		[Fact]
		public void StartPlacesThePinsOnTheGlobeAndQuittingStopsThePlugin()
		{
			using (AppScene app = new AppScene())
			{
				Assert.True(GeoPlacement.GetGeoMapIsOn());
				Assert.True(EUDKPlugin.PluginIsInitialized);
				Assert.Same(GeoPlacement.Instance.Character, EUDKPlugin.Instance.gameObject);
				GeoTransform first = FreeRoamManager.Instance.GetPin(new Id<ProjectId>(1)).GetComponent<GeoTransform>();
				GeoTransform second = FreeRoamManager.Instance.GetPin(new Id<ProjectId>(2)).GetComponent<GeoTransform>();
				Assert.Equal(47.0502, first.Latitude, 6);
				Assert.Equal(8.3093, first.Longitude, 6);
				Assert.Equal(47.0517, second.Latitude, 6);
				Assert.Equal(8.3055, second.Longitude, 6);

				Vector3 offset = second.transform.position - first.transform.position;
				double chord = Distance(Ecef(47.0502, 8.3093, first.Altitude), Ecef(47.0517, 8.3055, second.Altitude));
				Assert.InRange(offset.magnitude, chord - 0.05, chord + 0.05);
				Assert.True(offset.x < -250 && offset.z > 150, "north-west: " + offset);

				app.Console("click Neustart");
				Assert.True(EngineLoop.QuitRequested);
				Assert.False(EUDKPlugin.PluginIsInitialized);
				Assert.Null(EUDKPlugin.Instance);
			}
		}

		[Fact]
		public void PinStandsAtItsLatitudeAndLongitudeAndReadsItBack()
		{
			using (new TestScene())
			{
				StartPlugin(47.4048, 8.405286, 400);
				GameObject pin = new GameObject("Pin");
				GeoTransform pinGeo = pin.AddComponent<GeoTransform>();
				pinGeo.SetGeoLocation(47.3769, 8.5417, 408);
				pinGeo.SetGeoOrientation(Quaternion.identity);
				EngineLoop.Update();

				// Moved in the world, the pin reads its new place back; placed there, a new pin stands
				// where it does.
				pin.transform.position += new Vector3(0, 0, 1000);
				Assert.InRange(pinGeo.Latitude, 47.3769 + 0.0089, 47.3769 + 0.0091);
				GeoTransform copy = new GameObject("Copy").AddComponent<GeoTransform>();
				copy.SetGeoLocation(pinGeo.Latitude, pinGeo.Longitude, pinGeo.Altitude);
				Assert.True((copy.transform.position - pin.transform.position).magnitude < 0.01f);
				Assert.True(Quaternion.Angle(copy.transform.rotation, pin.transform.rotation) < 0.01f);
			}
		}
	}
}
