/*
 * Wraps a project's JSON record and exposes typed getters that read keys from Data. It also builds
 * display strings from that data, such as the full description, the price text and a list of
 * German-labelled facts. Refresh and LoadFromWeb start coroutines that fetch the record from the
 * server and hand the response to SetData. LoadFromCache instead rebuilds the record from a file.
 * ToProjectInstanceMetadata copies the getter results into a ProjectInstanceMetadata.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchStructureDALMERA;
using Prirevo.AccountUtil;
using System;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Data.Info;
using Prirevo.GroupUtil;

namespace Prirevo.ProjectUtil
{
	public class ProjectMetadata : JSONDataAccessor, IProjectMetadata
	{
		protected Texture2D[] LoadedImages;

		public ProjectMetadata() : base(JSONNode.Empty())
		{
			
		}
		public ProjectMetadata(JSONNode data) : base(data)
		{

		}
		/// <summary>
		/// LoadFromCache uses this overload with the raw file contents.
		/// </summary>
		public ProjectMetadata(string data) : base(data)
		{

		}
		
		public Id<ProjectId> GetId()
		{
			return new Id<ProjectId>(Data["id"].AsLong);
		}
		public string GetName()
		{
			return Data["name"];
		}
		public string GetDescription()
		{
			return Data["description"];
		}
		public string GetFullDescription()
		{
			// Calls GetOwner, which builds a new AccountData from the "owner" node. The status
			// shown is the raw "status" string, not the parsed enum.
			return GetId().ToString() + " " + GetName() + "\n" + GetDescription() + "\n\nSubscription Status: " + GetSubscriptionStatus() + "\nStatus: " + GetLifecycleStatusString() + "\nOwner: " + GetOwner().GetName();
		}

		public ProjectSubscriptionStatus GetSubscriptionStatus()
		{
			return EnumHelper.JSONNodeToEnum<ProjectSubscriptionStatus>(Data["subscriptionStatus"]);
		}
		/// <summary>
		/// Returns true only for projects that should be visible in the initial filter.
		/// </summary>
		public bool GetSubscriptionIsActive()
		{
			// Only ACTIVE yields true; None and any unlisted value fall through to false.
			switch (GetSubscriptionStatus())
			{
				case ProjectSubscriptionStatus.FREE:
				{
					return false;
				}
				case ProjectSubscriptionStatus.ACTIVE:
				{
					return true;
				}
				
				case ProjectSubscriptionStatus.INACTIVE:
				{
					return false;
				}
				case ProjectSubscriptionStatus.None:
				default:
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Returns true only for projects that should be visible after clicking "also show unpurchased projects".
		/// </summary>
		public bool GetSubscriptionIsInactive()
		{
			// This is the opposite of GetSubscriptionIsActive except for FREE, which returns false
			// from both. A FREE project therefore shows up in neither filter.
			switch (GetSubscriptionStatus())
			{
				case ProjectSubscriptionStatus.FREE:
				case ProjectSubscriptionStatus.ACTIVE:
				{
					return false;
				}
				
				case ProjectSubscriptionStatus.INACTIVE:
				case ProjectSubscriptionStatus.None:
				default:
				{
					return true;
				}
			}
		}
		public string GetLifecycleStatusString()
		{
			return Data["status"];
		}
		public ProjectLifecycleStatus GetLifecycleStatus()
		{
			// Parses the raw "status" string that GetLifecycleStatusString returns unchanged.
			return EnumHelper.StringToEnum<ProjectLifecycleStatus>(GetLifecycleStatusString());
		}

		public bool GetHasVersion_Approval()
		{
			// True while in approval and once approved, the same rule as ProjectInstanceMetadata.
			return GetLifecycleStatus() == ProjectLifecycleStatus.APPROVAL || GetLifecycleStatus() == ProjectLifecycleStatus.APPROVED;
		}
		public AccountData GetOwner()
		{
			return new AccountData(Data["owner"]);
		}
		public Id<AccountId> GetOwnerId()
		{
			return GetOwner().GetId();
		}

		public GroupData[] GetGroups()
		{
			return JSONNodeToArray<GroupData>(Data["groups"]);
		}
		public string GetPriceUpload()
		{
			return Data["priceUpload"];
		}
		public string GetPriceRunning()
		{
			return Data["priceRunning"];
		}

		public string GetProjectTypeName()
		{
			// "projectType" is a nested object, and its name and description feed
			// GetPriceDescription.
			return Data["projectType"]["name"];
		}
		public string GetProjectTypeDescription()
		{
			return Data["projectType"]["description"];
		}
		public string GetPriceDescription()
		{
			return "ProjectType: " + GetProjectTypeName() + " (" + GetProjectTypeDescription() + ")\nPrice Upload: " + GetPriceUpload() + "\nPrice Running: " + GetPriceRunning();
		}

		public GeoTransformData GetLocation()
		{
			// Each call creates a new GeoTransformData. The JSON key "elevation" is stored in
			// Altitude.
			GeoTransformData transformData = CreateInstance<GeoTransformData>();
			transformData.Latitude = Data["location"]["latitude"].AsDouble;
			transformData.Longitude = Data["location"]["longitude"].AsDouble;
			transformData.Altitude = Data["location"]["elevation"].AsDouble;
			DBug.Log(transformData.Latitude + "_" + transformData.Longitude + "_" + transformData.Altitude + "_|_" + Data["location"], "Prirevo.ProjectUtil.ProjectMetadata::GetLocation");
			return transformData;
		}

		public List<string> GetTags()
		{
			List<string> list = new List<string>();
			// The list always holds exactly one entry, the single "tag" value, even if that key is
			// absent.
			list.Add(Data["tag"]);
			return list;
		}

		public string GetPhase()
		{
			// Known phase codes map to German display names. Any other code is returned unchanged,
			// so "PLANNING" stays "PLANNING".
			string phase = Data["phase"];
			switch (phase)
			{
				case "VISION":
				{
					return "Vision";
				}
				case "STUDY":
				{
					return "Studie";
				}
				case "COMPETITION":
				{
					return "Wettbewerb";
				}
				case "UNDER_CONSTRUCTION":
				{
					return "Im Bau";
				}
				case "CONSTRUCTED":
				{
					return "Gebaut";
				}
				default:
				{
					return phase;
				}
			}
		}
		public string GetStartDate()
		{
			return GetDate(Data["startDate"]);
		}
		public string GetEndDate()
		{
			return GetDate(Data["endDate"]);
		}
		/// <summary>
		/// An empty or missing string returns null, so GetFacts skips an absent startDate or endDate;
		/// DateTime.Parse throws when the string is not a date. Output example: 2021-03-05 becomes "05.03.2021".
		/// </summary>
		protected string GetDate(string dateString)
		{
			if (string.IsNullOrEmpty(dateString))
			{
				return null;
			}
			DateTime resultDateTime = DateTime.Parse(dateString);
			return resultDateTime.ToString("dd.MM.yyyy");
		}

		/// <summary>
		/// The order of the calls is the order of the facts in the list. AddFactToList drops any
		/// fact whose text is null or empty, so absent keys and missing dates leave no entry. Only
		/// "Nutzung" and "Besonderheiten" are marked as not short.
		/// </summary>
		public List<FactData> GetFacts()
		{
			List<FactData> factList = new List<FactData>();
			AddFactToList(ref factList, "Projektphase", GetPhase(), true);
			
			AddFactToList(ref factList, "Nutzung", Data["utilization"], false);
			AddFactToList(ref factList, "Besonderheiten", Data["specifics"], false);
			
			AddFactToList(ref factList, "Ort", Data["address"], true);
			AddFactToList(ref factList, "Grundstücksfläche", Data["area"], true);
			AddFactToList(ref factList, "Investitionsvolumen", Data["investmentVolume"], true);
			
			AddFactToList(ref factList, "Projektstart", GetStartDate(), true);
			AddFactToList(ref factList, "Fertigstellung", GetEndDate(), true);
			
			AddFactToList(ref factList, "Städtebauliches Konzept", Data["urbanConcept"], true);
			AddFactToList(ref factList, "Entwicklung / Gesamtverantwortung", Data["overallResponsibility"], true);
			AddFactToList(ref factList, "Ausführung", Data["execution"], true);
			AddFactToList(ref factList, "Vermarktung", Data["marketing"], true);
			
			AddFactToList(ref factList, "Erstvermierung,\nBetriebskonzeption,\nBeVo, BEWI", Data["initialLetting"], true);
			AddFactToList(ref factList, "Investor", Data["investor"], true);
			AddFactToList(ref factList, "Schlagwörter / Tags", Data["tag"], true);
			return factList;
		}
		public string GetWebsite()
		{
			return Data["website"];
		}
		public string[] GetPathsImages()
		{
			// The array length matches the "images" node count, and each entry is converted to a
			// string by index.
			string[] pathsImages = new string[Data["images"].Count];
			for (int lcv = 0; lcv < pathsImages.Length; lcv++)
			{
				pathsImages[lcv] = Data["images"][lcv];
			}
			return pathsImages;
		}

		public IEnumerator Refresh()
		{
			// Passes this instance along with SetData as the callback, so the fetched response
			// string is delivered to SetData on this object.
			yield return Core.StartCoroutine (Project.GetProjectMetadata (new SetString(SetData), this));
		}

		public static ProjectMetadata LoadFromCache(Id<ProjectId> projectId, string pathCacheRoot)
		{
			string filePath = ProjectPath.GetProjectMetadata(projectId.ToString());
			// The two paths are joined with no separator. pathCacheRoot must therefore end with
			// one unless the relative path from ProjectPath begins with one.
			string absolutePath = pathCacheRoot + filePath;
			if (!File.Exists (absolutePath)) {
				DBug.Log ("File doesn't exist!", "Prirevo.ProjectUtil.ProjectMetadata::LoadFromCache", VerbosityLevel.ERRORS);
				// A missing cache file is logged at the ERRORS verbosity and returns null, so
				// callers must check for null before using the result.
				return null;
			}
			string fileData = File.ReadAllText (absolutePath);
			return new ProjectMetadata (fileData);
		}
		
		public IEnumerator LoadFromWeb(long projectId)
		{
			// Unlike Refresh, this overload identifies the project by its numeric id and passes
			// null in place of this instance.
			yield return Core.StartCoroutine (Project.GetProjectMetadata (new SetString(SetData), projectId, null));
		}

		public ProjectInstanceMetadata ToProjectInstanceMetadata(ProjectVersionType selectedVersion)
		{
			// The version comes from the caller, and every other field comes from the getters
			// above. As a result, GeoLocation is a new GeoTransformData and Facts has already been
			// filtered for empty values.
			ProjectInstanceMetadata metadata = new ProjectInstanceMetadata();
			metadata.Id = GetId();
			metadata.Name = GetName();
			metadata.Description = GetDescription();
			metadata.Tags = GetTags();
			metadata.Version = selectedVersion;
			metadata.LifecycleStatus = GetLifecycleStatus();
			metadata.Facts = GetFacts();
			metadata.Website = GetWebsite();
			metadata.GeoLocation = GetLocation();
			metadata.PathsImages = GetPathsImages();
			metadata.OwnerId = GetOwnerId();
			return metadata;
		}

		protected void AddFactToList(ref List<FactData> list, string category, string text, bool isShort)
		{
			// Null or empty text adds nothing.
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			list.Add(new FactData(category, text, isShort));
		}
	}
}
