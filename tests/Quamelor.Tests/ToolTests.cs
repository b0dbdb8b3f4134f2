using System;
using System.IO;
using System.Linq;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.TimeUtil;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>The viewer tools (G1-G4), from the start through the console.</summary>
	public class ToolTests
	{
		static (int Width, int Height) PngSize(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			Assert.Equal(0x89, data[0]);
			return ((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
		}

		// G1: the tool panel saves a picture of the screen (the screen's size) as a PNG file in
		// OUT/Screenshots, a second one beside it, and names it; the older tool
		// hides the interface while it runs and saves numbered JPEG files in Screens.
		[Fact]
		public void SavesScreenshotsFromTheToolPanelAndTheOlderTool()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click Screenshot", "click Bild aufnehmen", "wait 0.1", "click Bild aufnehmen", "wait 0.1", "tree");
				string[] files = Directory.GetFiles(PathsLocalShared.GetOUT() + "/Screenshots", "Screenshot_*.png");
				Assert.Equal(2, files.Length);
				Assert.Equal((Screen.width, Screen.height), PngSize(files[0]));
				Assert.Contains("Gespeichert: " + Path.GetFileName(files.Max(StringComparer.Ordinal)), shown);

				shown = app.Console("click Foto-Modus", "tree");
				Assert.Contains("Foto aufnehmen", shown);
				Assert.False(BrandManager.WorldReference.ViewerLogo.gameObject.activeSelf);
				app.Console("click Foto aufnehmen", "wait 0.1", "click Foto aufnehmen", "wait 0.1", "click Foto-Modus beenden");
				Assert.True(File.Exists(Application.persistentDataPath + "/Screens/Screen0001.jpg"));
				byte[] second = File.ReadAllBytes(Application.persistentDataPath + "/Screens/Screen0002.jpg");
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, second.Take(2));
				Assert.True(BrandManager.WorldReference.ViewerLogo.gameObject.activeSelf);
				Assert.DoesNotContain("Foto aufnehmen", app.Console("tree"));
			}
		}

		// G2: the time tab shows the world's time and date; its sliders move the time by a minute
		// and the date by a day or a month, and the sun and the clock's hand turn with it.
		[Fact]
		public void SetsTheTimeOfDayFromTheTabAndItsSliders()
		{
			using (AppScene app = new AppScene())
			{
				WorldTime.Instance.SetTime(new DateTime(2021, 6, 21, 11, 59, 0));
				string shown = app.Console("click Zeit", "tree");
				Assert.Contains("Time  \"11:59\"", shown);
				Assert.Contains("Date  \"21.06.2021\"", shown);

				shown = app.Console("type Uhrzeit 1", "type Tag -1", "type Monat 1", "tree");
				Assert.Contains("Time  \"12:00\"", shown);
				Assert.Contains("Date  \"20.07.2021\"", shown);
				Assert.Equal(new DateTime(2021, 7, 20, 12, 0, 0), WorldTime.Instance.GetDateTime());
				Transform sun = GameObject.Find("Sun").transform;
				Assert.True(Vector3.Angle(sun.forward, Vector3.down) < 0.01f, "the sun stands highest at noon: " + sun.forward);
				Transform hand = UnityEngine.Object.FindObjectOfType<SunToTimeUI>().HandTransform;
				Assert.True(Quaternion.Angle(hand.localRotation, Quaternion.Euler(0, 0, 180)) < 0.01f);

				app.Console("type Uhrzeit -1");
				Assert.Equal(new DateTime(2021, 7, 20, 11, 59, 0), WorldTime.Instance.GetDateTime());
			}
		}

		// G3: without a headset the VR tab says so and links to headsets; with one (the setting
		// UNITY_XR_DEVICE) the tab switches VR on, the XR character takes over with its camera,
		// its hand menu switches the modes, the flight speed (which the tab's cockpit and speed
		// options set too) and the head light; switching VR off returns to flying on the screen.
		[Fact]
		public void SwitchesToVrAndClicksThroughTheXrCharactersMenu()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click Virtual Reality", "tree");
				Assert.Contains("Keine VR-Brille wurde erkannt.", shown);
				app.Console("click HP Reverb");
				Assert.StartsWith("https://www.digitec.ch/", Application.LastOpenedURL);
			}
			Environment.SetEnvironmentVariable(XRDevice.Setting, "HTC Vive Pro");
			try
			{
				using (AppScene app = new AppScene())
				{
					string shown = app.Console("click Virtual Reality", "click VR aktiviert", "tree");
					Assert.True(XRSettings.enabled);
					Assert.Equal(CharacterType.XR_Free, CharacterAdmin.Instance.GetCurrentCharacterType());
					Assert.Same(Character_XR_Free.Instance.Cam, CameraAdmin.Instance.GetMainCamera());
					Assert.Contains("Label  \"Cockpit aktiviert\"", shown);
					Assert.Contains("[Dropdown \"Virtual Reality\" of \"Virtual Reality\"]", shown);

					shown = app.Console("click Fliegen", "click schneller", "tree");
					Assert.Contains("Speed  \"200 km/h\"", shown);
					shown = app.Console("type Body/Dropdown 12 km/h", "tree");
					Assert.Contains("Speed  \"12 km/h\"", shown);
					Assert.DoesNotContain("langsamer", shown);
					Assert.False(Character_XR_Free.Instance.SubInterfaces[2].activeSelf);
					app.Console("click Teleportieren");
					Assert.True(Character_XR_Free.Instance.TeleportCage.activeSelf);
					// Aiming level at no surface, the teleporter offers the view from behind and above.
					Vector3 aim = Character_XR_Free.Instance.TeleportPreviewHead.position - Character_XR_Free.Instance.GetParentTransform().position;
					Assert.True((aim - new Vector3(0, 100, -200)).magnitude < 0.01f, "aim: " + aim);
					Assert.False(Character_XR_Free.Instance.SubInterfaces[1].activeSelf);

					Assert.True(Character_XR_Free.Instance.HeadLight.enabled);
					app.Console("click Licht", "click Cockpit aktiviert");
					Assert.False(Character_XR_Free.Instance.HeadLight.enabled);
					Assert.False(Character_XR_Free.Instance.UseMotionSicknessAid);

					shown = app.Console("click VR aktiviert", "tree");
					Assert.False(XRSettings.enabled);
					Assert.Equal(CharacterType.Fly, CharacterAdmin.Instance.GetCurrentCharacterType());
					Assert.DoesNotContain("CharacterObject", shown);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable(XRDevice.Setting, null);
			}
		}

		// G4: the webcam (the setting UNITY_WEBCAM_IMAGE) sees a QR code; the add-project panel
		// (B8: in the ArchViewer sub-app it offers search, the scan where there is a webcam, and
		// more ways: logging in for a public user, the examples) starts the scanner, which
		// decodes the code to its text and stops.
		[Fact]
		public void DecodesAQrCodeFromTheWebcam()
		{
			string image = Path.Combine(Path.GetTempPath(), "quamelor-tests", "qr-" + Guid.NewGuid().ToString("N") + ".png");
			Directory.CreateDirectory(Path.GetDirectoryName(image));
			ZXing.Rendering.PixelData code = new ZXing.BarcodeWriterPixelData
			{
				Format = ZXing.BarcodeFormat.QR_CODE,
				Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 200, Margin = 2 }
			}.Write("quamelor://project/1");
			using (FileStream file = File.Create(image))
			{
				new StbImageWriteSharp.ImageWriter().WritePng(code.Pixels, code.Width, code.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
			}
			Environment.SetEnvironmentVariable(WebCamTexture.Setting, image);
			try
			{
				using (AppScene app = new AppScene(() => StandIn.Host.Host.SubApp = SubAppType.ArchViewer))
				{
					string shown = app.Console("click Projekt hinzufügen", "tree");
					Assert.Matches("Search  \\[Button\\]\n\\s+Label  \"Suchen\"\n\\s+QR  \\[Button\\]\n\\s+Label  \"QR-Code scannen\"\n\\s+Advanced", shown);
					shown = app.Console("click Weitere Möglichkeiten", "tree");
					Assert.Matches("QR-Code scannen\"\n\\s+Account  \\[Button\\]\n\\s+Label  \"Mit Benutzerkonto\"\n\\s+Examples  \\[Button\\]\n\\s+Label  \"Beispielprojekte\"\n\\s+Close", shown);
					app.Console("click QR-Code scannen");
					Assert.True(EngineLoop.RunUntil(() => QRScanner.WorldReference.GetScanResult().Length > 0, 5f));
					Assert.Equal((300, 200), (QRScanner.WorldReference.Img.texture.width, QRScanner.WorldReference.Img.texture.height));
					Assert.Equal("quamelor://project/1", QRScanner.WorldReference.GetScanResult());
					Assert.True(app.Logged("Recognized QR: quamelor://project/1"));
					Assert.False(QRScanner.WorldReference.Panel.activeSelf);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable(WebCamTexture.Setting, null);
				File.Delete(image);
			}
		}
	}
}
