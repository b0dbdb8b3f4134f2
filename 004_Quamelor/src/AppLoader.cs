/*
 * Loads feature data at startup behind the shared loading screen. StartLoader opens a loading
 * entry, runs RefreshAppData and then closes the entry. RefreshAppData first downloads features
 * through LoadFeatures. It calls FeatureLoader.SetUp only when LocalMode reports the app as
 * operable. SetUp calls Awake itself, so the static reference is set even if SetUp runs before
 * Unity awakens the object.
 */
using System.Collections;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.MilaLin.Character;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.UI.Edit;
using Quamelor.MilaLin.World;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;


using Prirevo.UI;
using UnityEngine;
using LoginInterface = Prirevo.UI.LoginInterface;

public class AppLoader : MonoBehaviour
{
	//  STATIC
	public static AppLoader WorldReference;

	//  VARIABLES
	protected bool IsSetUp;

	protected bool IsAwoken;

	//  UNITY CALLS
	protected void Awake()
	{
		if ( !IsAwoken )
		{
			IsAwoken = true;
			WorldReference = this;
		}
	}

	//  RUNTIME FUNCTIONS
	public IEnumerator StartLoader()
	{
		BaseLoadingScreen.Instance.StartLoading("aktualisiert daten...", D.FUNC_NAME);
		BaseLoadingScreen.Instance.SetPhaseIcon("\uF40E");
		yield return StartCoroutine(RefreshAppData());

		BaseLoadingScreen.Instance.StopLoading("AppLoader::StartLoader");
	}

	public void SetUp()
	{
		Awake();

		IsSetUp = true;
	}

	private IEnumerator RefreshAppData()
	{
		DBug.Log(string.Empty, D.FUNC_NAME, D.INIT);

		yield return StartCoroutine(LoadFeatures());

		if ( !LocalMode.GetAppIsOperable() )
		{
			// When the app is not operable, features are not set up, but StartLoader still stops
			// its loading entry after this returns.
			yield break;
		}

		FeatureLoader.SetUp();
	}

	protected IEnumerator LoadFeatures()
	{
		BaseLoadingScreen.Instance.StartLoading("lädt", "AppLoader::Features");
		BaseLoadingScreen.Instance.AddPhase("features");

		BaseLoadingScreen.Instance.SetPhaseIcon("\uF400");

		if ( DeviceCapabilities.Instance.GetLowEnd() )
		{
			// Low-end devices get the "_LD" save extension for the download. It is set back to
			// empty once the download and the short wait end, so the suffix is in place only
			// during the download.
			Quamelor.BaseDALMERA.Platform.SaveExtension("_LD");
		}
		else
		{
			Quamelor.BaseDALMERA.Platform.SaveExtension(string.Empty);
		}

		yield return StartCoroutine(Prirevo.DataUtil.Resources.DownloadFeatures(LocalPathManager.GetLocalCache(), LocalMode.WorldReference.CheckMessage, true));
		yield return new WaitForSeconds(0.5f);

		Quamelor.BaseDALMERA.Platform.SaveExtension(string.Empty);
		BaseLoadingScreen.Instance.StopLoading("AppLoader::Features");
	}
}
