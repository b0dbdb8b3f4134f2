// The host (host/): the viewer tools' part of the scene, as the editor would have laid it out: the
// sun and the time tab's entry with its clock and sliders, the older screenshot tool with its
// controls, the QR scanner with its camera picture, and the XR character's hand menu. It adds no
// logic of the program's own.
using Quamelor.BaseDALMERA.TimeUtil;
using Quamelor.MilaLin.UI;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace StandIn.Host
{
	public static partial class Host
	{
		//  TOOLS

		static void BuildTools()
		{
			BuildTime();
			BuildScreenshotTool();
			BuildQRScanner();
		}

		/// <summary>
		/// The sun, turned by the time of day, and the time tab's entry: the time, the date, the
		/// clock's hand, and a slider each for minutes, days and months (right: later, left:
		/// earlier).
		/// </summary>
		static void BuildTime()
		{
			GameObject sun = Root("Sun");
			sun.AddComponent<Light>();
			sun.AddComponent<SunToTime>();

			GameObject entry = Prefab("TimeEntry");
			SunToTimeUI clock = entry.AddComponent<SunToTimeUI>();
			clock.TimeText = Own(clock, clock.TimeText, "Time");
			clock.DateText = Own(clock, clock.DateText, "Date");
			clock.HandTransform = Own(clock, clock.HandTransform, "Hand");
			AddSlider(entry.transform, "Minute", "Uhrzeit", clock.OnInterfaceScrollMinute);
			AddSlider(entry.transform, "Day", "Tag", clock.OnInterfaceScrollDay);
			AddSlider(entry.transform, "Month", "Monat", clock.OnInterfaceScrollMonth);
			Add<TimeConfigTab>("TimeConfigTab", null, tab => tab.Prefab = Own(tab, tab.Prefab, entry));
		}

		/// <summary>
		/// The older screenshot tool: a button starts it; its controller takes a picture or ends
		/// the tool.
		/// </summary>
		static void BuildScreenshotTool()
		{
			Add<ScreenshotTool>("ScreenshotTool", null, tool =>
			{
				Button start = AddButton(tool.transform, "Start", "Foto-Modus", null);
				UnityEventTools.AddBoolPersistentListener(start.onClick, tool.StartStopTool, true);
				Button capture = AddButton(tool.Controller.transform, "Capture", "Foto aufnehmen", tool.TakeScreen);
				tool.CaptureImg = Own(tool, tool.CaptureImg, capture.gameObject.AddComponent<Image>());
				tool.CaptureText = Own(tool, tool.CaptureText, capture.GetComponentInChildren<Text>(true));
				Button exit = AddButton(tool.Controller.transform, "Exit", "Foto-Modus beenden", null);
				UnityEventTools.AddBoolPersistentListener(exit.onClick, tool.StartStopTool, false);
				tool.ExitImg = Own(tool, tool.ExitImg, exit.gameObject.AddComponent<Image>());
				tool.ExitText = Own(tool, tool.ExitText, exit.GetComponentInChildren<Text>(true));
				tool.Controller.SetActive(false);
			});
		}

		/// <summary>
		/// The QR scanner (the add-project panel starts it): its panel with the camera's picture
		/// (640 x 480) and the button that stops it.
		/// </summary>
		static void BuildQRScanner()
		{
			Add<QRScanner>("QRScanner", null, scanner =>
			{
				AddText(scanner.Panel.transform, "Text", "Halten Sie den QR-Code vor die Kamera");
				RectTransform picture = Child(scanner.Panel.transform, "Img").AddComponent<RectTransform>();
				picture.sizeDelta = new Vector2(640f, 480f);
				scanner.Img = Own(scanner, scanner.Img, picture.gameObject.AddComponent<RawImage>());
				AddButton(scanner.Panel.transform, "Stop", "abbrechen", scanner.StopScanner);
				scanner.Panel.SetActive(false);
			});
		}

		/// <summary>
		/// The XR character's hand menu, on the left controller (the controllers are part of the
		/// character): the modes (edit, fly, teleport) with their own controls, the flight speed,
		/// and the head light.
		/// </summary>
		static void BuildXrMenu(Character_XR_Free rig)
		{
			rig.ControllerLeft = Own(rig, rig.ControllerLeft, Child(rig.CharacterObject.transform, "ControllerLeft").transform);
			rig.ControllerRight = Own(rig, rig.ControllerRight, Child(rig.CharacterObject.transform, "ControllerRight").transform);
			Transform menu = Child(rig.ControllerLeft, "Menu").transform;

			string[] modes = { "Bearbeiten", "Fliegen", "Teleportieren" };
			UnityAction[] clicks = { rig.ClickEdit, rig.ClickFlight, rig.ClickTeleport };
			rig.ModeButtons = new Button[modes.Length];
			rig.SubInterfaces = new GameObject[modes.Length];
			for (int i = 0; i < modes.Length; i++)
			{
				rig.ModeButtons[i] = AddButton(menu, "Mode" + i, modes[i], clicks[i]);
				rig.SubInterfaces[i] = Child(menu, "Interface" + i);
				rig.SubInterfaces[i].SetActive(false);
			}

			Transform flight = rig.SubInterfaces[1].transform;
			rig.FlightSpeedIconSlower = Own(rig, rig.FlightSpeedIconSlower, AddButton(flight, "Slower", "langsamer", rig.ClickFlightSlower).gameObject);
			rig.FlightSpeedTexts = new[] { AddText(flight, "Speed", "") };
			rig.FlightSpeedIconFaster = Own(rig, rig.FlightSpeedIconFaster, AddButton(flight, "Faster", "schneller", rig.ClickFlightFaster).gameObject);
			AddText(rig.SubInterfaces[2].transform, "Text", "Zielen und Auslöser drücken");
			rig.HeadLightButton = Own(rig, rig.HeadLightButton, AddButton(menu, "HeadLight", "Licht", rig.ClickHeadLight));
		}

		/// <summary>A slider from -1 to 1 with its label, its moves wired in the inspector.</summary>
		static Slider AddSlider(Transform parent, string name, string label, UnityAction<float> call)
		{
			Slider slider = Child(parent, name).AddComponent<Slider>();
			slider.minValue = -1f;
			slider.maxValue = 1f;
			AddText(slider.transform, "Label", label);
			UnityEventTools.AddPersistentListener(slider.onValueChanged, call);
			return slider;
		}
	}
}
