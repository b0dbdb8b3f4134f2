using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quamelor.Tests
{
	public class SettingsTests
	{
		// G5: the settings toggles switch and keep their state, their icons show it; the advanced
		// tools and their help show, the model icons' button takes the brand's active colour, the
		// tool modes show one panel at a time; held, the lock locks the models tab and shows its
		// icon.
		[Fact]
		public void TogglesTheSettings()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click Erweiterte Werkzeuge", "click Hilfe", "tree");
				Assert.True(SettingsManager.GetAdvancedToolsEnabled());
				Assert.Equal(1, PlayerPrefs.GetInt("AdvancedToolsEnabled"));
				Assert.Contains("Icon  \"\\uF205\"", shown);
				Assert.Contains("Hilfe zu den erweiterten Werkzeugen", shown);
				Assert.DoesNotContain("Hilfe zu den erweiterten Werkzeugen", app.Console("click Erweiterte Werkzeuge", "tree"));
				Assert.Equal(0, PlayerPrefs.GetInt("AdvancedToolsEnabled"));

				app.Console("click Konventionsmodus");
				Assert.True(SettingsManager.GetConventionModeEnabled());

				app.Console("click Modell-Icons");
				Assert.False(ModelIconVisibility.GetModelIconsVisible());
				Button icons = GameObject.Find("Settings/ModelIconVisibility/ModelIcons").GetComponent<Button>();
				Assert.Equal(BrandManager.WorldReference.GetBranding().GetButtonColActive().normalColor, icons.colors.normalColor);

				shown = app.Console("click Sonne", "tree");
				Assert.Contains("SunPanel\n      Text  \"Sonne\"", shown);
				Assert.DoesNotContain("OverviewPanel", shown);

				Assert.DoesNotContain("LockIcon", shown);
				shown = app.Console("call ButtonLock.ButtonDown", "wait 5.2", "tree");
				Assert.Contains("Tab1  [Button, disabled]", shown);
				Assert.Contains("LockIcon\n      Icon  \"\\uF023\"", shown);
			}
		}
	}
}
