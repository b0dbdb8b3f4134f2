// Stand-in for the Unity engine's Random (stubs/UnityEngine): real math, no rendering.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Generator = new System.Random();

		/// <summary>
		/// Values come from System.Random in this stub, so a given seed yields a different sequence
		/// from the one Unity gives for it.
		/// </summary>
		public static void InitState(int seed)
		{
			s_Generator = new System.Random(seed);
		}

		// Uniform in [0, 1], both ends included (2^24 + 1 evenly spaced values).
		public static float value
		{
			get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// Max is exclusive; if max < min the result lies in (max, min]; if equal, min is returned.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + s_Generator.NextInt64((long)maxExclusive - minInclusive));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - s_Generator.NextInt64((long)minInclusive - maxExclusive));
			}
			return minInclusive;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = (float)(s_Generator.NextDouble() * Math.PI * 2.0);
				float radius = MathF.Sqrt((float)s_Generator.NextDouble());
				return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = (float)(s_Generator.NextDouble() * 2.0 - 1.0);
				float angle = (float)(s_Generator.NextDouble() * Math.PI * 2.0);
				float r = MathF.Sqrt(MathF.Max(0f, 1f - z * z));
				return new Vector3(r * MathF.Cos(angle), r * MathF.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				float radius = MathF.Cbrt((float)s_Generator.NextDouble());
				return onUnitSphere * radius;
			}
		}

		// Uniformly distributed rotation (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				double u1 = s_Generator.NextDouble();
				double u2 = s_Generator.NextDouble() * Math.PI * 2.0;
				double u3 = s_Generator.NextDouble() * Math.PI * 2.0;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion(
					(float)(a * Math.Sin(u2)),
					(float)(a * Math.Cos(u2)),
					(float)(b * Math.Sin(u3)),
					(float)(b * Math.Cos(u3)));
			}
		}

		public static Quaternion rotationUniform
		{
			get { return rotation; }
		}

		public static Color ColorHSV()
		{
			return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax)
		{
			return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
		{
			return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
		{
			return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
		{
			float h = Mathf.Lerp(hueMin, hueMax, value);
			float s = Mathf.Lerp(saturationMin, saturationMax, value);
			float v = Mathf.Lerp(valueMin, valueMax, value);
			Color result = Color.HSVToRGB(h, s, v, true);
			result.a = Mathf.Lerp(alphaMin, alphaMax, value);
			return result;
		}
	}
}
