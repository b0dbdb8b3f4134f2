/*
 * Builds the account web requests and reads account records. AccountRequests only prepares
 * UnityWebRequest objects for paths under Core.GetServerPath(), and the caller must send them. All
 * requests other than Login and Register carry the cookie from Account.GetCookie(). AccountData
 * wraps an account JSON node and turns its fields into roles, organization, groups and display
 * text, building the longer descriptions out of the smaller getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Prirevo.GroupUtil;

namespace Prirevo.AccountUtil
{
    internal class AccountRequests
    {
        /// <summary>
        /// Sends the credentials as a JSON body and an app key header from Core.GetAppPassword(),
        /// with no session cookie.
        /// </summary>
        internal static UnityWebRequest Login(string username, string password)
        {
            JSONNode dataNode = JSONNode.Empty();
            dataNode["username"] = username;
            dataNode["password"] = password;
            // UnityWebRequest.Put sends the string as a raw body, and switching the method to POST
            // keeps that body unchanged; the same pattern is used for the other POST requests
            // here.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/login", dataNode.ToString());
            www.method = "POST";
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("ArchtoolsKey", Core.GetAppPassword());
            return www;
        }

        internal static UnityWebRequest Logout()
        {
            // The body is an empty JSON object, and the cookie tells the server which session to
            // end.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/logout", "{}");
            www.method = "POST";
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest Token()
        {
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/token");
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest GetDetails(long accountId = -1)
        {
            // The default -1 asks for "/accounts/self", the account of the cookie; any other id,
            // for example 42, asks for "/accounts/42".
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/accounts/" + (accountId == -1 ? "self" : accountId + ""));
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest Find(string filterAttributes)
        {
            // filterAttributes is expected to be a JSON string and is sent unchanged as the body.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/accounts/filter", filterAttributes);
            www.method = "POST";
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest Register(string accountAttributes)
        {
            // Unlike the other account calls, this one carries neither a cookie nor a Content-Type
            // header.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/accounts/register", accountAttributes);
            www.method = "POST";
            return www;
        }

        internal static UnityWebRequest Create(string accountAttributes)
        {
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/accounts", accountAttributes);
            www.method = "POST";
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }

        internal static UnityWebRequest Edit(string accountID, string accountAttributes)
        {
            // Unlike Create, Edit keeps the PUT method of UnityWebRequest.Put.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/accounts/" + accountID, accountAttributes);
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }

        internal static UnityWebRequest SetPassword(string accountID, string newPassword, string oldPassword)
        {
            JSONNode dataNode = JSONNode.Empty();
            dataNode["newPassword"] = newPassword;
            // The server receives the current password under "principlePassword" next to the new
            // one.
            dataNode["principlePassword"] = oldPassword;
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/accounts/" + accountID + "/password", (string)dataNode);
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }

        internal static UnityWebRequest Delete(string accountID)
        {
            UnityWebRequest www = UnityWebRequest.Delete(Core.GetServerPath() + "/accounts/" + accountID);
            www.SetRequestHeader("Cookie", Account.GetCookie());
            return www;
        }
    }

    public class AccountData : JSONDataAccessor
    {
        public AccountData() : base("") { }

        public AccountData(JSONNode data) : base(data) { }

        public bool GetIsAdmin(bool onlyMasterAdmin = false)
        {
            // With onlyMasterAdmin set, only an ADMIN account whose mail equals one fixed address
            // passes, and every other ADMIN account returns false.
            return GetRole() == "ADMIN" && (!onlyMasterAdmin || GetMail() == "admin@company.example");
        }

        public bool GetIsPresident(bool includeAdmin = true)
        {
            // By default an ADMIN also counts as president; passing false matches the PRESIDENT
            // role only.
            return GetRole() == "PRESIDENT" || (includeAdmin && GetIsAdmin());
        }

        public bool GetIsPublicUser()
        {
            // The public user is recognised only by its mail matching the one the database
            // reports.
            return GetMail() == Prirevo.DataUtil.Database.GetDatabase().GetPublicUserMail();
        }

        public Id<AccountId> GetId()
        {
            return new Id<AccountId>(Data["id"].AsLong);
        }

        public string GetFirstName()
        {
            return (string)Data["firstName"];
        }

        public string GetLastName()
        {
            return (string)Data["lastName"];
        }

        public string GetName()
        {
            return GetFirstName() + " " + GetLastName();
        }

        public string GetCompany()
        {
            return (string)Data["company"];
        }

        public string GetMail()
        {
            return (string)Data["email"];
        }

        public string GetAddress()
        {
            return (string)Data["address"];
        }

        public string GetCity()
        {
            // Joins zip code and city with a space, so "12345" and "Town" give "12345 Town".
            return (string)Data["zipcode"] + " " + (string)Data["city"];
        }

        public string GetCountry()
        {
            return (string)Data["country"];
        }

        public string GetPhone()
        {
            return (string)Data["phone"];
        }

        public string GetRole()
        {
            return (string)Data["role"];
        }

        public string GetRegistrationDateString()
        {
            return (string)Data["registrationDate"];
        }

        public DateTime GetRegistrationDate()
        {
            // If the string is missing or cannot be parsed, TryParse leaves result at
            // DateTime.MinValue, and that value is returned.
            DateTime.TryParse((string)Data["registrationDate"], out DateTime result);
            return result;
        }

        public string GetOrganizationName()
        {
            // A missing or empty organisation node is shown as "NONE".
            if (JSONNode.IsNullOrEmpty(Data["organisation"]))
            {
                return "NONE";
            }

            return (string)Data["organisation"]["name"];
        }

        public Organization GetOrganization()
        {
            if (JSONNode.IsNullOrEmpty(Data["organisation"]))
            {
                return Organization.None;
            }

            // Only ids 0, 1 and 2 are mapped; any other id is logged with its name and falls back
            // to None.
            switch (Data["organisation"]["id"].AsLong)
            {
                case 0: return Organization.None;
                case 1: return Organization.Draronia;
                case 2: return Organization.DorroLix;
            }

            DBug.Log("Organization not recognized: " + Data["organisation"]["id"].AsLong + ": " + (string)Data["organisation"]["name"], "Prirevo.AccountUtil.AccountData::GetOrganization");
            return Organization.None;
        }

        public IdDictionary<GroupId, GroupData> GetGroups()
        {
            // Logs the whole account JSON on each call.
            DBug.Log(Data.ToString(), "Prirevo.Account::GetGroups");
            IdDictionary<GroupId, GroupData> groups = new IdDictionary<GroupId, GroupData>();
            foreach(GroupData groupData in JSONDataAccessor.JSONNodeToArray<GroupData>(Data["groups"]))
            {
                // The group with id 1 is skipped, so it never appears in the result or in the
                // groups description.
                if(groupData.GetId() == new Id<GroupId>(1))
                {
                    continue;
                }
                groups.Add(groupData.GetId(), groupData);
            }
            return groups;
        }

        public string GetExperienceDescription()
        {
            return "User since " + GetRegistrationDateString();
        }

        public string GetContactInformation()
        {
            // The company follows the name after " @" only when it is set; the address, city,
            // country, mail and phone each go on their own line.
            return GetName() + (string.IsNullOrEmpty(GetCompany()) ? "" : (" @" + GetCompany())) + "\n" + GetAddress() + "\n" + GetCity() + "\n" + GetCountry() + "\nmail: " + GetMail() + "\ntel: " + GetPhone();
        }

        public string GetGroupsDescription()
        {
            // Each group name is followed by ", ". With two groups this gives "Groups:\nA, B, ",
            // and with none it gives "Groups:\n".
            string description = "Groups:\n";
            foreach(KeyValuePair<Id<GroupId>, GroupData> pair in GetGroups())
            {
                description += (pair.Value.GetName() + ", ");
            }
            return description;
        }

        public string GetFullDescription()
        {
            return
                "Name: " + GetName() + "\n\n" +
                "Contact Information:\n" + GetContactInformation() + "\n\n" +
                "Organization: " + GetOrganizationName() + "\nRole: " + GetRole() + "\n" + GetExperienceDescription() + "\n\n" +
                GetGroupsDescription();
        }

        public string GetDisplayedName()
        {
            // Logs the whole account JSON on each call.
            DBug.Log(Data.ToString(), "Prirevo.Account::GetNameShort");
            return ShortenAccountName(GetFirstName(), GetLastName(), GetCompany());
        }

        /// <summary>
        /// A name is shortened only once it reaches maxLength + 3 characters (15 by default). It is
        /// then cut to its first maxLength characters plus "...", so a shortened name has 15
        /// characters and a 14-character name stays whole. firstName needs at least one character
        /// for Substring(0, 1), and so does lastName in the last case.
        /// </summary>
        private string ShortenAccountName(string firstName, string lastName, string companyName, int maxLength = 12)
        {
            string name;
            
            if (string.IsNullOrEmpty(companyName))
            {
                // Without a company, the result is the first initial plus the last name. For
                // example, a first name starting with "J" and a 20-character last name give "J",
                // the last name's first 12 characters and "...".
                name = firstName.Substring(0, 1) + (lastName.Length >= maxLength + 3 ? lastName.Substring(0, maxLength) + "..." : lastName);
            }
            else if (firstName == lastName)
            {
                // When first and last names are equal, only the company name is shown.
                name = companyName.Length >= maxLength + 3 ? companyName.Substring(0, maxLength) + "..." : companyName;
            }
            else
            {
                // Otherwise the result is both initials, " | " and the company, for example "JD |
                // " and a company name of up to 14 characters.
                name = firstName.Substring(0, 1) + lastName.Substring(0, 1) + " | " + (companyName.Length >= maxLength + 3 ? companyName.Substring(0, maxLength) + "..." : companyName);
            }

            return name;
        }
    }
}
