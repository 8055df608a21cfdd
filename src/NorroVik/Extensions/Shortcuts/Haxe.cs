/*
 * Lower-case static shortcuts over Unity and string calls: frame rate, logging, case changes and
 * colorFromRGB, which scales 0–255 channels to Unity's 0–1 floats, so 255, 51, 0 gives 1, 0.2, 0.
 */
using UnityEngine;

namespace NorroVik.Extensions.Shortcuts
{
    public static class Haxe
    {
		public static class flixel
		{
			public static void setFPS(int fps) => Application.targetFrameRate = fps;
			public static Color colorFromRGB(int r, int g, int b) => new Color(r / 255f, g / 255f, b / 255f);
		}

		public static void trace(string val)
		{
			UnityEngine.Debug.Log(val);
		}

		public static string toLowerCase(this string val)
        {
			return val.ToLower();
        }

		public static string toUpperCase(this string val)
        {
			return val.ToUpper();
        }
	}
}
