/*
 * Defines per-variant app settings and picks one at startup. SubApp bundles a variant's name,
 * brand, landing and registration URLs, start and demo project ids and feature flags. These are
 * read through getters, and its methods open the URLs in the browser. AppSwitch, a scene
 * component, builds the SubApp that matches its inspector-set SubAppType in SetUp. It then applies
 * it by passing the name to AppVersion and the brand to BrandManager. Other code reaches the
 * active variant through the static WorldReference and GetSubApp.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.UI;
using Prirevo.AccountUtil;
using Prirevo.DataUtil;
using UnityEngine;
using AppVersion = Quamelor.BaseDALMERA.VersionUtil.AppVersion;

/// <summary>
/// All fields are private and have no setters, so after construction every value is the one the
/// constructor stored.
/// </summary>
public class SubApp
{
	/*
	 * VAR
	 */
	private string Name = "UnnamedQuamelorApp";
	private string LandingPage = "http://www.company.example";
	private string LandingPageInfoUser = "http://www.company.example";
	private string LandingPageInfoCreator = "http://www.company.example";
	/// <summary>
	/// Unlike the other URLs, this one has no constructor parameter, so every SubApp keeps this
	/// default.
	/// </summary>
	private string WebAdminProject = "https://portal.company.example/#/intern/projects";
	private string WebRegistration = "https://portal.company.example/#/register";
	private SubAppType SubAppType;
	private BrandType Brand;
	private long StartProjectId = -1;
	private long[] DemoProjectIds = new long[0];
	private bool UserKnowsAllPublicProjects = false;
	private bool AutoDownloadWebProjects = false;
	private bool UserCanEditProjects = true;
	private bool AppRestartEnabled = true;

	/*
	 * 
	 *  CTORS
	 * 
	 */
	public SubApp(
		SubAppType subAppType,
		string name,
		string landingPage,
		string landingPageInfoUser,
		string landingPageInfoCreator,
		string webRegistration,
		BrandType brand = BrandType.Quamelor,
		bool userKnowsAllPublicProjects = false,
		long startProjectId = -1,
		long[] demoProjectIds = null,
		bool autoDownloadWebProjects = false,
		bool userCanEditProjects = true,
		bool appRestartEnabled = true
		)
	{
		this.SubAppType = subAppType;
		this.Name = name;
		this.LandingPage = landingPage;
		this.LandingPageInfoUser = landingPageInfoUser;
		this.LandingPageInfoCreator = landingPageInfoCreator;
		this.WebRegistration = webRegistration;
		this.Brand = brand;
		this.UserKnowsAllPublicProjects = userKnowsAllPublicProjects;
		this.StartProjectId = startProjectId;
		// This may be null, since Draronia passes none, replacing the empty-array default. Callers
		// of GetDemoProjectIds must cope with null.
		this.DemoProjectIds = demoProjectIds;
		this.AutoDownloadWebProjects = autoDownloadWebProjects;
		this.UserCanEditProjects = userCanEditProjects;
		this.AppRestartEnabled = appRestartEnabled;
	}

	/*
	 *	GETTERS / SETTERS
	 */
	public SubAppType GetSubAppType()
	{
		return this.SubAppType;
	}

	public string GetName()
	{
		return Name;
	}

	public BrandType GetBrandType()
	{
		return Brand;
	}

	public long GetStartProjectId()
	{
		return StartProjectId;
	}

	public long[] GetDemoProjectIds()
	{
		return DemoProjectIds;
	}

	public bool GetUserKnowsAllPublicProjects()
	{
		return UserKnowsAllPublicProjects;
	}

	public bool GetAutoDownloadWebProjects()
	{
		return AutoDownloadWebProjects;
	}

	public bool GetUserCanEditProjects()
	{
		return UserCanEditProjects;
	}

	public bool GetAppRestartEnabled()
	{
		return AppRestartEnabled;
	}

	/*
	 * FUNCTIONS
	 */
	public void OpenLandingPage()
	{
		Application.OpenURL(this.LandingPage);
	}

	public void OpenLandingPageInfoUser()
	{
		Application.OpenURL(this.LandingPageInfoUser);
	}

	public void OpenLandingPageInfoCreator()
	{
		DBug.Log(this.LandingPageInfoCreator, D.FUNC_NAME, D.INFO);
		Application.OpenURL(this.LandingPageInfoCreator);
	}

	public void OpenWebAdminProjects()
	{
		Application.OpenURL(this.WebAdminProject);
	}

	public void OpenWebRegistration()
	{
		Application.OpenURL(this.WebRegistration);
	}
}


public class AppSwitch : MonoBehaviour
{
	//  STATIC
	public static AppSwitch WorldReference;

	//  ATTRIBUTES
	[Header("Attributes")]
	public SubAppType SubAppType;

	//  VARIABLES
	protected bool IsSetUp;
	protected bool IsAwoken;
	/// <summary>
	/// Stays null until SelectSubAppType has run, which SetUp does. GetSubApp, GetAppIcon and the
	/// click handlers rely on it being set.
	/// </summary>
	private SubApp SubApp;

	//  CONNECTIONS

	[Header("Editor Connections")]
	public BrandManager BrandManager;


	//  PROPERTIES
	public SubApp GetSubApp()
	{
		return this.SubApp;
	}

	public Texture2D GetAppIcon()
	{
		// The icon is looked up by the active variant's brand, so variants that share a brand
		// share an icon.
		return this.BrandManager.GetAppIcon(this.SubApp.GetBrandType());
	}

	//  UNITY CALLS
	protected void Awake()
	{
		if ( !IsAwoken )
		{
			IsAwoken = true;
			WorldReference = this;
			// IsAwoken ensures the handler is added only once. OnDestroy removes it again, so the
			// static event keeps no reference to a destroyed component.
			Account.OnAccountSwitchedDelegate += OnAccountSwitch;
		}
	}

	public void SetUp()
	{
		// Calling Awake here sets WorldReference even if SetUp runs before Unity awakens this
		// object. The IsAwoken guard keeps the handler from being added twice.
		Awake();

		IsSetUp = true;

		SelectSubAppType(true);
	}

	private void OnDestroy()
	{
		Account.OnAccountSwitchedDelegate -= OnAccountSwitch;
	}

	//  MENU CALLS
	public void OnClickOpenLandingPageCreator()
	{
		this.SubApp.OpenLandingPageInfoCreator();
	}

	public void OnClickOpenRegisterForm()
	{
		this.SubApp.OpenWebRegistration();
	}

	public void OnClickCreateProject()
	{
	}

	//  CALLBACKS
	protected void OnAccountSwitch()
	{

	}

	//  FUNCTIONS
	public void SelectSubAppType( bool doApply = true )
	{
		SelectSubAppType(this.SubAppType, doApply);
	}

	private void SelectSubAppType(SubAppType subApp, bool doApply = true)
	{
		this.SubAppType = subApp;

		switch ( this.SubAppType )
		{
			case SubAppType.MilaLin:
				// After the URLs, the positional arguments are brand, userKnowsAllPublicProjects,
				// startProjectId, demoProjectIds, autoDownloadWebProjects, userCanEditProjects and
				// appRestartEnabled. Here that gives start project 110 and demo ids 100 and 101.
				this.SubApp = new SubApp(SubAppType.MilaLin, "MilaLin", "https://product.example/",
										 "https://product.example/download/", "https://product.example/preise/",
										 "http://portal.company.example/#/register?tenant=main",
										 BrandType.Quamelor, true, 110,
										 new long[]{ 100, 101 }, true, true, true );
				break;
			case SubAppType.Draronia:
				// Draronia also uses the name "MilaLin". That name sets the executable ReOpenApp
				// looks for and the app name given to AppVersion.
				this.SubApp = new SubApp(SubAppType.Draronia, "MilaLin", "http://pages.company.example/partner/",
										 "http://pages.company.example/partner/download", "http://pages.company.example/partner/upload",
										 "http://portal.company.example/#/register?tenant=partner",
										 BrandType.Draronia, true, 110, null, true, true, true );
				break;

			case SubAppType.ArchViewer:
			default:
				// Any type not named above also lands here. The creator info page is read from
				// Database at this point instead of being a fixed URL. This variant turns off
				// editing and auto download and passes -1 as start project.
				this.SubApp = new SubApp(SubAppType.ArchViewer, "ArchViewer", "http://app.company.example",
										 "http://app.company.example/Info", Database.GetDatabase().GetApiFrontEnd(),
										 "http://portal.company.example/#/register?tenant=main", BrandType.Quamelor, false,
										 -1, new long[]{100, 101}, false, false, true );
				break;
		}

		// With doApply false only the SubApp is replaced, and AppVersion and BrandManager keep
		// their previous settings.
		if ( doApply )
		{
			ApplySubAppType();
		}
	}

	private void ApplySubAppType()
	{
		AppVersion.WorldReference.SetAppName(this.SubApp.GetName());
		// global:: picks the static WorldReference of the top-level BrandManager type, not the
		// BrandManager field that GetAppIcon uses.
		global::BrandManager.WorldReference.SelectBrand(this.SubApp.GetBrandType());
	}
}
