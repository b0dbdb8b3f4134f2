// TEMPORARY: stands in for 006_Prirevo/src/UI/LoginInterface.cs until the list UI compiles it; deleted then.
namespace Prirevo.UI { public class LoginInterface : UnityEngine.MonoBehaviour { public static LoginInterface Instance => null; public void OpenReloginScreen(Quamelor.BaseDALMERA.Delegates.SetString c = null) {} } }
