/*
 * Holds the connection and account settings of two server environments, picks one of them, and
 * checks whether the server answers. ArchNetData is a read-only bundle of front end and back end
 * addresses, a back end IP, president details, public user credentials and a public group id.
 * Database keeps a staging instance and a production instance, and GetDatabase returns one of them
 * according to SurfacesPlugin.GetUseTestServer. PingDatabase tests whether the server is reachable
 * with a login that is meant to be refused.
 */
using System.Collections;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Prirevo.DataUtil
{
    public class ArchNetData
    {
        private string ApiFrontEnd = "";
        private string ApiBackEnd = "";
        private string ApiBackendIp = "";
        private string PresidentFullName = "";
        private string PresidentMail = "";
        private string PublicUserMail = "";
        private string PublicUserPassword = "";
        private long PublicGroupId = 1;

        /// <summary>
        /// The public user mail, password and group id are optional. Both static instances pass six
        /// arguments, so they take the default password and group id.
        /// </summary>
        public ArchNetData(string apiFrontEnd, string apiBackEnd, string apiBackEndIp, string presidentFullName,
            string presidentMail, string publicUserMail = "clients@company.example",
            string publicUserPassword = "PUBLIC_USER_PASSWORD_PLACEHOLDER", long publicGroupId = 1)
        {
            ApiFrontEnd = apiFrontEnd;
            ApiBackEnd = apiBackEnd;
            ApiBackendIp = apiBackEndIp;
            PresidentFullName = presidentFullName;
            PresidentMail = presidentMail;
            PublicUserMail = publicUserMail;
            PublicUserPassword = publicUserPassword;
            PublicGroupId = publicGroupId;
        }

        // ReSharper disable once InconsistentNaming
        public string GetApiFrontEnd()
        {
            return ApiFrontEnd;
        }

        // ReSharper disable once InconsistentNaming
        public string GetApiBackEnd()
        {
            return ApiBackEnd;
        }

        // ReSharper disable once InconsistentNaming
        public string GetApiBackEndIp()
        {
            return ApiBackendIp;
        }

        public string GetPresidentFullName()
        {
            return PresidentFullName;
        }

        public string GetPresidentMail()
        {
            return PresidentMail;
        }

        public string GetPublicUserMail()
        {
            return PublicUserMail;
        }

        public string GetPublicUserPassword()
        {
            return PublicUserPassword;
        }

        // ReSharper disable once InconsistentNaming
        public long GetPublicGroupId()
        {
            return PublicGroupId;
        }
    }
    
    public class Database
    {
        internal static ArchNetData DatabaseStaging   = new ArchNetData("http://web.staging.example", "http://api.staging.example", "203.0.113.10", "Example Crew", "president@company.example", "clients@company.example");
        internal static ArchNetData DatabaseProduction = new ArchNetData("https://portal.example", "https://api.portal.example", "203.0.113.20", "Example Crew", "president@company.example", "clients@company.example");

        public static ArchNetData GetDatabase()
        {
            // Runs on every call, before either instance is returned.
            Quamelor.Key.CheckUnlocked();
            if (SurfacesPlugin.GetUseTestServer())
            {
                return DatabaseStaging;
            }
            return DatabaseProduction;
        }

        // ReSharper disable once InconsistentNaming
        public static IEnumerator PingDatabase(SetBool callback)
        {
            // The debug flags are saved here and restored at the end, so logging is forced on only
            // for the duration of the ping.
            bool tmp_debug = Core.GetDebuggingEnabled();
            bool tmp_debugErrors = Core.GetDebugOnlyErrors();

            Core.SetDebuggingEnabled(true);
            Core.SetDebugOnlyErrors(false);
            
            Debug.LogWarning("Prirevo.DataUtil.Database::PingDatabase: Ignore the failed login!");
            CallbackData<string> cbData = new CallbackData<string>();
            // Logs in with a dummy account. A refusal still proves that the server answered.
            yield return Core.StartCoroutine(AccountUtil.Account.CustomLogin("ping", "ping", false, cbData.SetData));
            
            // Reports true only when the reply contains Login failed. Any other reply reports
            // false.
            callback(cbData.GetData().Contains("Login failed"));
            
            DBug.Log(cbData.GetData(), "Prirevo.Database:PingDatabase");
            Core.SetDebuggingEnabled(tmp_debug);
            Core.SetDebugOnlyErrors(tmp_debugErrors);
        }
    }
}
