// Stand-in for the Unity engine's Mathf, Random and LayerMask: real arithmetic, a seeded-once random source, layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }

		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				return min;
			return value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		/// <summary>a to b by t, with t clamped to [0, 1].</summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		/// <summary>Moves current towards target by at most maxDelta.</summary>
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		// Halves round to the even neighbour, as the engine does.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>An int in [min, max); min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? source.Next(min, max) : min;
		}

		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}

	public struct LayerMask
	{
		// The engine's built-in layers; any other name asked for gets the next free user layer.
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0)
				return i;
			if (names.Count >= 32)
				return -1;
			names.Add(layerName);
			return names.Count - 1;
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Count ? names[layer] : "";
		}
	}
}
