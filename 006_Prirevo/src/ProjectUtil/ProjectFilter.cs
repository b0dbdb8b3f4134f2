/*
 * Searches a JSON list of accessible projects, kept under "data", by project name and by a keyword
 * taken from each description. The result is a JSON object with a Keywords and a Projects section.
 * GetSearchResult first tries case-insensitive exact matches and falls back to partial matches
 * only when neither section received an entry. Projects are keyed by id and keywords by the
 * keyword itself, so a repeated hit overwrites its entry instead of adding a duplicate.
 * RefreshSearchResult runs exact keyword matching again for the keywords already stored in a
 * result.
 */
using System;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace Prirevo.ProjectUtil
{
    public class ProjectFilter
    {
        public const string KeyFoundKeywords = "Keywords";
        public const string KeyFoundProjects = "Projects";

        /// <summary>
        /// Partial matching needs input of at least 3 characters, so input such as "ab" gets no
        /// partial hits.
        /// </summary>
        protected const int MinSearchHitLengthProjectName = 3;
        protected const int MinSearchHitLengthKeyword = 3;

        /*---------------------------------------------------------------------------
        Function Section
        ---------------------------------------------------------------------------*/
        protected static void GetExactMatchesByProjectName(string searchInput, JSONNode accessibleProjects, ref JSONNode result)
        {
            // Both sides are lowercased, so "Alpha" matches "alpha". The hit is stored under the
            // project id, so one project found twice gives one entry.
            string lowSearchInput = searchInput.ToLower();

            int numProjects = accessibleProjects["data"].Count;
            for(int i = 0; i < numProjects; i++)
            {
                string projectName = (string)accessibleProjects["data"][i]["name"];
                projectName = projectName.ToLower();
                if(projectName == lowSearchInput)
                {
                    string id = (string)accessibleProjects["data"][i]["id"];
                    result[KeyFoundProjects][id] = accessibleProjects["data"][i];
                }
            }
        }
        protected static void GetExactMatchesByKeyword(string searchInput, JSONNode accessibleProjects, ref JSONNode result)
        {
            string lowSearchInput = searchInput.ToLower();

            int numProjects = accessibleProjects["data"].Count;
            for(int i = 0; i < numProjects; i++)
            {
                // The keyword is the whole description with trailing spaces removed. It is
                // compared case-insensitively but stored with its original case.
                string keyword = ConvertDescriptionToKeyword((string)accessibleProjects["data"][i]["description"]);
                if(keyword.ToLower() == lowSearchInput)
                {
                    result[KeyFoundKeywords][keyword]["id"] = keyword;
                    result[KeyFoundKeywords][keyword]["name"] = keyword;
                    string id = (string)accessibleProjects["data"][i]["id"];
                    result[KeyFoundProjects][id] = accessibleProjects["data"][i];
                }
            }
        }

        protected static void GetPartialMatchesByProjectName(string searchInput, JSONNode accessibleProjects, ref JSONNode result)
        {
            string lowSearchInput = searchInput.ToLower();

            int numProjects = accessibleProjects["data"].Count;
            if(lowSearchInput.Length >= MinSearchHitLengthProjectName)
            {
                for(int i = 0; i < numProjects; i++)
                {
                    // Matches the input anywhere in the name, so "pha" finds "Alpha".
                    if(((string)accessibleProjects["data"][i]["name"]).ToLower().Contains(lowSearchInput))
                    {
                        string id = (string)accessibleProjects["data"][i]["id"];
                        result[KeyFoundProjects][id] = accessibleProjects["data"][i];
                    }
                }
            }
        }
        protected static void GetPartialMatchesByKeyword(string searchInput, JSONNode accessibleProjects, ref JSONNode result)
        {
            string lowSearchInput = searchInput.ToLower();

            int numProjects = accessibleProjects["data"].Count;
            if(lowSearchInput.Length >= MinSearchHitLengthKeyword)
            {
                for(int i = 0; i < numProjects; i++)
                {
                    // Partial keyword matching is a prefix test. Unlike the exact path, it stores
                    // the keyword in lowercase and adds no projects, only keyword entries.
                    string keyword = ConvertDescriptionToKeyword((string)accessibleProjects["data"][i]["description"]);
                    keyword = keyword.ToLower();
                    if(keyword.StartsWith(lowSearchInput, StringComparison.Ordinal))
                    {
                        result[KeyFoundKeywords][keyword]["id"] = keyword;
                        result[KeyFoundKeywords][keyword]["name"] = keyword;
                    }
                }
            }
        }

        /// <summary>
        /// Counts spaces from the end until it meets another character, then cuts them off. "Bridge
        /// " gives 2 and returns "Bridge"; a description made only of spaces gives an empty string.
        /// Only the space character is removed, not tabs.
        /// </summary>
        protected static string ConvertDescriptionToKeyword(string description)
        {
            string relevantPart = description;
            int endOfWord = 0;
            for(int i = relevantPart.Length-1; i >= 0; i--)
            {
                if(relevantPart[i] != ' ')
                    break;
                endOfWord++;
            }

            return relevantPart.Substring(0,relevantPart.Length-endOfWord);
        }

        public static JSONNode GetSearchResult(JSONNode accessibleProjects, string searchInput)
        {
            JSONNode result =  JSONNode.Empty();

            // A missing or empty project list, or an empty "data" section, returns an empty result
            // object.
            if(JSONNode.IsNullOrEmpty(accessibleProjects) || JSONNode.IsNullOrEmpty(accessibleProjects["data"]))
                return result;


            GetExactMatchesByKeyword(searchInput, accessibleProjects, ref result);
            GetExactMatchesByProjectName(searchInput, accessibleProjects, ref result);

            // Any exact hit, in either section, returns at once, so exact results are never mixed
            // with partial ones.
            if(!JSONNode.IsNullOrEmpty(result[KeyFoundKeywords]) || !JSONNode.IsNullOrEmpty(result[KeyFoundProjects]))
                return result;

            GetPartialMatchesByKeyword(searchInput, accessibleProjects, ref result);
            GetPartialMatchesByProjectName(searchInput, accessibleProjects, ref result);

            return result;
        }

        public static void RefreshSearchResult(JSONNode accessibleProjects, ref JSONNode storedSearchResults)
        {
            // The stored keyword names are used as search input and their hits are added to the
            // same result. Count is read again on every pass. A match whose original-case keyword
            // differs from a stored lowercase key adds a new keyword entry, and the loop then
            // visits that entry as well.
            for(int i = 0; i < storedSearchResults[KeyFoundKeywords].Count; i++)
            {
                GetExactMatchesByKeyword((string)storedSearchResults[KeyFoundKeywords][i]["name"], accessibleProjects, ref storedSearchResults);
            }
        }
    }
}
