// Stand-in for the Unity engine's screen and event system (stubs/UnityEngine/Console): the console
// reads one command a line and prints what the screen shows. Frames run between commands.
//   tree                        the active hierarchy with each Text, InputField, Button, Toggle,
//                               Dropdown, Slider
//   click <label or path>       invokes that Button's onClick (a Toggle flips); <path>/<label>: the
//                               labelled one below the object that the path names
//   type <path or placeholder> <text>   sets an InputField (onValueChanged, then onEndEdit) or
//                               picks a Dropdown option by its label or index, or moves a
//                               Slider (by path or label) to a value
//   call <Type>.<Method> [args] invokes a public method of the scene's component of that type
//   wait <seconds>              runs frames
//   key <KeyCode>               presses a key for the next frame (e.g. key Escape)
//   tap <path>                  clicks the scene object (its collider's centre, else its position)
//                               through the camera the app looks through, if it is in view
//   quit                        ends the run, as does the end of the input
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
	public sealed class EngineConsole
	{
		readonly TextReader Input;
		readonly TextWriter Output;

		public EngineConsole(TextReader input, TextWriter output)
		{
			Input = input;
			Output = output;
		}

		/// <summary>Reads commands until quit or the end of the input; frames run while none is waiting.</summary>
		public void Run()
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Input.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			EngineLoop.Update();
			while (!EngineLoop.QuitRequested)
			{
				if (lines.TryTake(out string line, 15))
				{
					if (!Execute(line))
					{
						return;
					}
					EngineLoop.Update();
				}
				else if (lines.IsCompleted)
				{
					return;
				}
				else
				{
					EngineLoop.Update();
				}
			}
		}

		/// <summary>Runs one command; false when it ends the run.</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return true;
			}
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
			try
			{
				switch (command)
				{
					case "tree":
						Output.Write(Tree());
						break;
					case "click":
						Click(argument);
						break;
					case "type":
						Type(argument);
						break;
					case "call":
						Call(argument);
						break;
					case "wait":
						float seconds = float.Parse(argument, CultureInfo.InvariantCulture);
						EngineLoop.RunFor(seconds);
						Output.WriteLine("waited " + argument + " s");
						break;
					case "tap":
						Tap(Unescape(argument));
						break;
					case "key":
						UnityEngine.Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
						Output.WriteLine("pressed " + argument);
						break;
					case "quit":
						return false;
					default:
						Output.WriteLine("unknown command: " + command);
						break;
				}
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Output.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
				Debug.LogException(inner);
			}
			return true;
		}

		//  TREE

		public static string Tree()
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject root in SceneRegistry.Roots().ToArray())
			{
				Print(root, 0, text);
			}
			return text.ToString();
		}

		static void Print(GameObject go, int depth, StringBuilder text)
		{
			// A disabled Canvas hides its whole subtree here. Checking activeSelf is enough
			// because an inactive parent already stops the descent.
			if (!go.activeSelf || !Drawn(go))
			{
				return;
			}
			text.Append(' ', depth * 2).Append(go.name);
			foreach (Component c in go.Components)
			{
				string shown = Describe(c);
				if (shown != null)
				{
					text.Append("  ").Append(shown);
				}
			}
			text.Append('\n');
			foreach (Transform child in go.transform.Children.ToArray())
			{
				Print(child.gameObject, depth + 1, text);
			}
		}

		static bool Drawn(GameObject go)
		{
			Canvas canvas = go.GetComponent<Canvas>();
			return canvas == null || canvas.enabled;
		}

		static string Describe(Component c)
		{
			switch (c)
			{
				case Text t when t.enabled && t.text.Length > 0:
					return Quote(t.text);
				case Button b:
					return b.IsInteractable() ? "[Button]" : "[Button, disabled]";
				case Toggle toggle:
					return "[Toggle " + (toggle.isOn ? "on" : "off") + (toggle.IsInteractable() ? "" : ", disabled") + "]";
				case InputField field:
					string shown = field.inputType == InputField.InputType.Password ? new string('*', field.text.Length) : field.text;
					return "[InputField " + Quote(shown) + (field.IsInteractable() ? "" : ", locked") + "]";
				case Dropdown dropdown:
					string options = string.Join("|", dropdown.options.Select(o => o.text));
					string chosen = dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "";
					return "[Dropdown " + Quote(chosen) + " of " + Quote(options) + (dropdown.IsInteractable() ? "" : ", disabled") + "]";
				case Slider slider:
					return "[Slider " + Number(slider.value) + " of " + Number(slider.minValue) + ".." + Number(slider.maxValue) + (slider.IsInteractable() ? "" : ", disabled") + "]";
				default:
					return null;
			}
		}

		static string Number(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Line breaks and the icon font's private-use glyphs are written as escapes.</summary>
		public static string Quote(string value)
		{
			StringBuilder text = new StringBuilder("\"");
			foreach (char ch in value)
			{
				if (ch == '\n')
				{
					text.Append("\\n");
				}
				else if (ch == '\r')
				{
					continue;
				}
				else if (ch >= '\uE000' && ch <= '\uF8FF')
				{
					text.Append("\\u").Append(((int)ch).ToString("X4"));
				}
				else
				{
					text.Append(ch);
				}
			}
			return text.Append('"').ToString();
		}

		//  FINDING

		static IEnumerable<GameObject> Shown()
		{
			foreach (GameObject root in SceneRegistry.Roots().ToArray())
			{
				foreach (GameObject go in ShownBelow(root))
				{
					yield return go;
				}
			}
		}

		static IEnumerable<GameObject> ShownBelow(GameObject go)
		{
			if (!go.activeSelf || !Drawn(go))
			{
				yield break;
			}
			yield return go;
			foreach (Transform child in go.transform.Children.ToArray())
			{
				foreach (GameObject below in ShownBelow(child.gameObject))
				{
					yield return below;
				}
			}
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			return path;
		}

		static string Unescape(string value)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '\\' && i + 5 < value.Length && value[i + 1] == 'u' && int.TryParse(value.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
				{
					text.Append((char)code);
					i += 5;
				}
				else if (value[i] == '\\' && i + 1 < value.Length && value[i + 1] == 'n')
				{
					text.Append('\n');
					i++;
				}
				else
				{
					text.Append(value[i]);
				}
			}
			return text.ToString();
		}

		/// <summary>The last parts of the object's path; the first part given may be the end of a dotted
		/// name (a type's name for "Namespace.Type").</summary>
		static bool PathMatches(GameObject go, string name)
		{
			string[] parts = name.Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			{
				if (t == null || !(t.name == parts[i] || (i == 0 && t.name.EndsWith("." + parts[i], StringComparison.Ordinal))))
				{
					return false;
				}
			}
			return true;
		}

		static bool LabelMatches(GameObject go, string label)
		{
			return go.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text.Trim() == label);
		}

		/// <summary>The first shown component of type T named by path, else by a Text it holds.</summary>
		static T Find<T>(string name, Func<GameObject, string, bool> byLabel) where T : Component
		{
			List<T> shown = Shown().Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
			return shown.FirstOrDefault(c => PathMatches(c.gameObject, name)) ?? shown.FirstOrDefault(c => byLabel(c.gameObject, name)) ?? LabelledBelow(shown, name, byLabel);
		}

		//  COMMANDS

		void Click(string argument)
		{
			string name = Unescape(argument);
			Button button = Find<Button>(name, LabelMatches);
			Toggle toggle = button == null ? Find<Toggle>(name, LabelMatches) : null;
			Selectable target = (Selectable)button ?? toggle;
			if (target == null)
			{
				Output.WriteLine("no button " + Quote(name));
				return;
			}
			if (!target.IsActive() || !target.IsInteractable())
			{
				Output.WriteLine(PathOf(target.gameObject) + " is not interactable");
				return;
			}
			Output.WriteLine("clicked " + PathOf(target.gameObject));
			if (button != null)
			{
				button.onClick.Invoke();
			}
			else
			{
				toggle.isOn = !toggle.isOn;
			}
		}

		void Type(string argument)
		{
			string raw = Unescape(argument);
			string[] words = raw.Split(' ');
			// Tries the longest name first and shorter ones after, with the remaining words as the
			// value. For "Last name Smith", "Last name" is tried before "Last".
			for (int count = words.Length; count >= 1; count--)
			{
				string name = string.Join(" ", words.Take(count));
				string value = raw.Length > name.Length ? raw.Substring(name.Length + 1) : "";
				InputField field = Find<InputField>(name, PlaceholderMatches);
				if (field != null)
				{
					if (!field.IsActive() || !field.IsInteractable())
					{
						Output.WriteLine(PathOf(field.gameObject) + " is locked");
						return;
					}
					field.text = value;
					Output.WriteLine("typed into " + PathOf(field.gameObject));
					field.onEndEdit.Invoke(field.text);
					return;
				}
				// A dropdown is matched by its path only, never by a label.
				Dropdown dropdown = Find<Dropdown>(name, (go, label) => false);
				if (dropdown != null)
				{
					int index = dropdown.options.FindIndex(o => o.text == value);
					if (index < 0 && !int.TryParse(value, out index))
					{
						Output.WriteLine("no option " + Quote(value));
						return;
					}
					Output.WriteLine("chose " + index + " in " + PathOf(dropdown.gameObject));
					dropdown.value = index;
					return;
				}
				Slider slider = Find<Slider>(name, LabelMatches);
				// An empty value falls through to shorter names, so a slider is never moved to
				// nothing.
				if (slider != null && value.Length > 0)
				{
					if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float position))
					{
						Output.WriteLine("no number " + Quote(value));
						return;
					}
					if (!slider.IsActive() || !slider.IsInteractable())
					{
						Output.WriteLine(PathOf(slider.gameObject) + " is locked");
						return;
					}
					Output.WriteLine("moved " + PathOf(slider.gameObject));
					slider.value = position;
					return;
				}
			}
			Output.WriteLine("no input field in " + Quote(raw));
		}

		static bool PlaceholderMatches(GameObject go, string label)
		{
			InputField field = go.GetComponent<InputField>();
			return field.placeholder is Text placeholder && placeholder.text.Trim() == label;
		}

		void Call(string argument)
		{
			List<string> words = Split(argument);
			if (words.Count == 0 || !words[0].Contains("."))
			{
				Output.WriteLine("call <Type>.<Method> [args]");
				return;
			}
			string target = words[0];
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot);
			string methodName = target.Substring(dot + 1);
			string[] args = words.Skip(1).ToArray();
			Component component = Shown().SelectMany(go => go.Components)
				.FirstOrDefault(c => !(c is Transform) && (c.GetType().Name == typeName || c.GetType().FullName == typeName));
			if (component == null)
			{
				Output.WriteLine("no component " + typeName);
				return;
			}
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.Name == methodName && !m.IsGenericMethodDefinition)
				.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
			if (method == null)
			{
				Output.WriteLine("no method " + methodName + " with " + args.Length + " arguments on " + component.GetType().Name);
				return;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			}
			Output.WriteLine("called " + component.GetType().Name + "." + methodName);
			object result = method.Invoke(component, values);
			// A returned IEnumerator runs as a coroutine on that component instead of being
			// printed.
			if (result is IEnumerator routine && component is MonoBehaviour behaviour)
			{
				behaviour.StartCoroutine(routine);
			}
			else if (method.ReturnType != typeof(void))
			{
				Output.WriteLine("-> " + (result ?? "null"));
			}
		}

		static object Convert(string value, System.Type type)
		{
			if (type == typeof(string))
			{
				return value;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, value, true);
			}
			if (type == typeof(bool))
			{
				return bool.Parse(value);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Words separated by spaces; a quoted part is one word.</summary>
		static List<string> Split(string text)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			bool quoted = false;
			bool any = false;
			foreach (char ch in text)
			{
				if (ch == '"')
				{
					quoted = !quoted;
					any = true;
				}
				else if (ch == ' ' && !quoted)
				{
					if (any)
					{
						words.Add(word.ToString());
					}
					word.Clear();
					any = false;
				}
				else
				{
					word.Append(ch);
					any = true;
				}
			}
			if (any)
			{
				words.Add(word.ToString());
			}
			return words;
		}

		/// <summary>"path/label": the first shown component named by the label below an object that the
		/// path names (a tool of one panel where another panel has a button of the same label).</summary>
		static T LabelledBelow<T>(List<T> shown, string name, Func<GameObject, string, bool> byLabel) where T : Component
		{
			int slash = name.LastIndexOf('/');
			if (slash <= 0)
			{
				return null;
			}
			string path = name.Substring(0, slash);
			string label = name.Substring(slash + 1);
			// The path must name an ancestor of the component's object, not the object itself.
			return shown.FirstOrDefault(c => byLabel(c.gameObject, label) && c.GetComponentsInParent<Transform>().Any(t => t != c.transform && PathMatches(t.gameObject, path)));
		}

		/// <summary>Clicks the left mouse button where the object is seen on the screen.</summary>
		void Tap(string name)
		{
			GameObject target = Shown().FirstOrDefault(go => PathMatches(go, name));
			if (target == null)
			{
				Output.WriteLine("no object " + Quote(name));
				return;
			}
			Camera camera = Camera.main;
			if (camera == null || !camera.enabled)
			{
				camera = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
			}
			Collider collider = target.GetComponent<Collider>();
			Vector3 point = camera == null ? Vector3.zero : camera.WorldToScreenPoint(collider != null ? collider.bounds.center : target.transform.position);
			// A screen z of zero or less means the point is behind the camera.
			if (camera == null || point.z <= 0f || point.x < 0f || point.y < 0f || point.x > Screen.width || point.y > Screen.height)
			{
				Output.WriteLine(PathOf(target) + " is not in view");
				return;
			}
			UnityEngine.Input.Click(point);
			Output.WriteLine("tapped " + PathOf(target) + " at " + Mathf.RoundToInt(point.x) + ", " + Mathf.RoundToInt(point.y));
		}
	}
}
