using Quamelor.BaseDALMERA.VersionUtil;
using StandIn.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quamelor.Tests
{
	public class BrandingTests
	{
		// G8: the sub-app chosen in the scene picks the brand (logo, "powered by", colours painted
		// on the interface) and the links the app opens; MilaLin keeps the Quamelor brand.
		[Theory]
		[InlineData(SubAppType.Draronia, "Draronia", "tenant=partner", false)]
		[InlineData(SubAppType.MilaLin, "Quamelor", "tenant=main", true)]
		public void PaintsTheBrandOfTheSubApp(SubAppType subApp, string brand, string tenant, bool poweredBy)
		{
			using (AppScene app = new AppScene(() => Host.SubApp = subApp))
			{
				BrandManager brands = BrandManager.WorldReference;
				Assert.Equal(brand, brands.GetBranding().BrandName);
				Assert.Equal(brand, brands.ViewerLogo.sprite.texture.name);
				Assert.Equal(2f, brands.ViewerLogoAspect.aspectRatio);
				Assert.Equal(poweredBy, brands.ViewerPoweredBy.gameObject.activeSelf);
				Assert.Equal("MilaLin", AppVersion.WorldReference.GetAppName());

				Image creator = GameObject.Find("Links/Creator").GetComponent<Image>();
				Assert.Equal(brands.GetBranding().BackgrColSelected, creator.color);
				Button register = GameObject.Find("Links/Register").GetComponent<Button>();
				Assert.Equal(brands.GetBranding().GetButtonColActive().normalColor, register.colors.normalColor);

				app.Console("click Registrieren");
				Assert.EndsWith(tenant, Application.LastOpenedURL);
			}
		}
	}
}
