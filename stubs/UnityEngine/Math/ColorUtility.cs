// Stand-in for the Unity engine's ColorUtility (stubs/UnityEngine): real math, no rendering.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(1f, 1f, 1f, 1f);
			if (string.IsNullOrEmpty(htmlString))
			{
				return false;
			}
			string s = htmlString.Trim();
			if (s.StartsWith("#", StringComparison.Ordinal))
			{
				return TryParseHex(s.Substring(1), ref color);
			}
			string hex = NamedColorHex(s.ToLowerInvariant());
			if (hex == null)
			{
				return false;
			}
			return TryParseHex(hex, ref color);
		}

		private static string NamedColorHex(string name)
		{
			switch (name)
			{
				case "red": return "ff0000ff";
				case "cyan": return "00ffffff";
				case "blue": return "0000ffff";
				case "darkblue": return "0000a0ff";
				case "lightblue": return "add8e6ff";
				case "purple": return "800080ff";
				case "yellow": return "ffff00ff";
				case "lime": return "00ff00ff";
				case "fuchsia": return "ff00ffff";
				case "white": return "ffffffff";
				case "silver": return "c0c0c0ff";
				case "grey": return "808080ff";
				case "gray": return "808080ff";
				case "black": return "000000ff";
				case "orange": return "ffa500ff";
				case "brown": return "a52a2aff";
				case "maroon": return "800000ff";
				case "green": return "008000ff";
				case "olive": return "808000ff";
				case "navy": return "000080ff";
				case "teal": return "008080ff";
				case "aqua": return "00ffffff";
				case "magenta": return "ff00ffff";
				default: return null;
			}
		}

		private static bool TryParseHex(string hex, ref Color color)
		{
			byte[] c = new byte[] { 0, 0, 0, 255 };
			if (hex.Length == 3 || hex.Length == 4)
			{
				// Short form: each digit is doubled (#F80 == #FF8800).
				for (int i = 0; i < hex.Length; i++)
				{
					int d = HexDigit(hex[i]);
					if (d < 0)
					{
						return false;
					}
					c[i] = (byte)(d * 17);
				}
			}
			else if (hex.Length == 6 || hex.Length == 8)
			{
				for (int i = 0; i < hex.Length / 2; i++)
				{
					int hi = HexDigit(hex[i * 2]);
					int lo = HexDigit(hex[i * 2 + 1]);
					if (hi < 0 || lo < 0)
					{
						return false;
					}
					c[i] = (byte)(hi * 16 + lo);
				}
			}
			else
			{
				return false;
			}
			color = new Color32(c[0], c[1], c[2], c[3]);
			return true;
		}

		private static int HexDigit(char ch)
		{
			if (ch >= '0' && ch <= '9')
			{
				return ch - '0';
			}
			if (ch >= 'a' && ch <= 'f')
			{
				return ch - 'a' + 10;
			}
			if (ch >= 'A' && ch <= 'F')
			{
				return ch - 'A' + 10;
			}
			return -1;
		}

		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}
}
