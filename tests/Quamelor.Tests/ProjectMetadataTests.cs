/*
 * Builds ProjectMetadata from a server project's JSON and reads back its IDs, subscription and
 * version flags, location, display facts, dates and image paths. A theory maps each subscription
 * status string to the active and inactive flags.
 */
using System.Linq;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Xunit;

namespace Quamelor.Tests
{
	public class ProjectMetadataTests
	{
		/// <summary>
		/// A server project record. Investor is empty and there is a single image path.
		/// </summary>
		const string ServerProject = @"{
			""id"": 7, ""name"": ""Seeblick"", ""description"": ""Wohnen am See"",
			""owner"": { ""id"": 3, ""firstName"": ""Anna"", ""lastName"": ""Berg"" },
			""subscriptionStatus"": ""ACTIVE"", ""status"": ""APPROVAL"",
			""location"": { ""latitude"": 47.05, ""longitude"": 8.31, ""elevation"": 436.5 },
			""phase"": ""UNDER_CONSTRUCTION"", ""startDate"": ""2021-03-05"", ""endDate"": ""2023-11-30"",
			""address"": ""Seestrasse 1, Luzern"", ""investor"": """", ""tag"": ""Wohnen"",
			""images"": [ ""/Projects/7/AN/Img/a.jpg"" ]
		}";

		[Fact]
		public void ServerJsonGivesFactsLocationAndStatus()
		{
			using (new TestScene())
			{
				ProjectMetadata metadata = new ProjectMetadata(ServerProject);

				Assert.Equal(new Id<ProjectId>(7), metadata.GetId());
				Assert.Equal(new Id<AccountId>(3), metadata.GetOwnerId());
				Assert.True(metadata.GetSubscriptionIsActive());
				// The "APPROVAL" status gives the project an approval version.
				Assert.True(metadata.GetHasVersion_Approval());
				GeoTransformData location = metadata.GetLocation();
				Assert.Equal(47.05, location.Latitude);
				// The JSON's elevation is read as the location's Altitude.
				Assert.Equal(436.5, location.Altitude);
				Assert.Equal(new[] { "Projektphase", "Ort", "Projektstart", "Fertigstellung", "Schlagwörter / Tags" }, metadata.GetFacts().Select(f => f.Category));
				// The phase is shown as a German label: UNDER_CONSTRUCTION gives "Im Bau".
				Assert.Equal("Im Bau", metadata.GetFacts()[0].Text);
				// The ISO start date 2021-03-05 is shown as day.month.year, 05.03.2021.
				Assert.Equal("05.03.2021", metadata.GetStartDate());
				Assert.Equal(new[] { "/Projects/7/AN/Img/a.jpg" }, metadata.GetPathsImages());
			}
		}

		/// <summary>
		/// ACTIVE counts as active only, FREE as neither active nor inactive, and INACTIVE and NONE
		/// as inactive.
		/// </summary>
		[Theory]
		[InlineData("ACTIVE", true, false)]
		[InlineData("FREE", false, false)]
		[InlineData("INACTIVE", false, true)]
		[InlineData("NONE", false, true)]
		public void SubscriptionStatusDecidesTheLists(string status, bool active, bool inactive)
		{
			using (new TestScene())
			{
				// The JSON holds only the subscription status, so construction must succeed
				// without the other fields.
				ProjectMetadata metadata = new ProjectMetadata("{\"subscriptionStatus\":\"" + status + "\"}");
				Assert.Equal(active, metadata.GetSubscriptionIsActive());
				Assert.Equal(inactive, metadata.GetSubscriptionIsInactive());
			}
		}
	}
}
