namespace NorroVik.Extensions.Colors {
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Named colours built from 0 to 255 channels; the class name hides UnityEngine.Color, so the
    /// full name is used throughout.
    /// </summary>
    public static class Color {
        public static UnityEngine.Color purple = FromRGB(128, 0, 128);
        public static UnityEngine.Color pink = FromRGB(255, 192, 203);
        public static UnityEngine.Color lime = FromRGB(50, 205, 50);
        public static UnityEngine.Color turquoise = FromRGB(48, 213, 200);
        public static UnityEngine.Color teal = FromRGB(0, 128, 128);
        public static UnityEngine.Color navyBlue = FromRGB(0, 0, 128);
        public static UnityEngine.Color indigo = FromRGB(75, 0, 130);
        public static UnityEngine.Color violet = FromRGB(127, 0, 255);
        public static UnityEngine.Color maroon = FromRGB(128, 0, 0);
        public static UnityEngine.Color beige = FromRGB(245, 245, 220);
        public static UnityEngine.Color tan = FromRGB(210, 180, 140);
        public static UnityEngine.Color peach = FromRGB(255, 229, 180);
        public static UnityEngine.Color olive = FromRGB(186, 184, 108);
        public static UnityEngine.Color silver = FromRGB(192, 192, 192);
        public static UnityEngine.Color lavender = FromRGB(230, 230, 250);
        public static UnityEngine.Color lilac = FromRGB(200, 162, 200);
        public static UnityEngine.Color transparentWhite = new UnityEngine.Color(1, 1, 1, 0);
        public static UnityEngine.Color transparentBlack = new UnityEngine.Color(0, 0, 0, 0);

        /// <summary>
        /// Channels are divided by 255, so 128 becomes about 0.502. Values outside 0 to 255 are not
        /// clamped.
        /// </summary>
        public static UnityEngine.Color FromRGB(int r = 255, int g = 255, int b = 255, int a = 255) {
            return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// The string is read as RRGGBB or RRGGBBAA from the first character, so a leading '#'
        /// shifts every pair. Alpha defaults to opaque when fewer than 8 characters are given, and
        /// bad digits throw FormatException.
        /// </summary>
        public static UnityEngine.Color FromHex(string hex) {
            if (hex.Length < 6) {
                throw new FormatException("Needs a string with a length of at least 6");
            }

            string redHex = hex.Substring(0, 2);
            string greenHex = hex.Substring(2, 2);
            string blueHex = hex.Substring(4, 2);
            string alphaHex = hex.Length >= 8 ? hex.Substring(6, 2) : "FF";

            return new UnityEngine.Color(
                int.Parse(redHex, System.Globalization.NumberStyles.HexNumber) / 255f,
                int.Parse(greenHex, System.Globalization.NumberStyles.HexNumber) / 255f,
                int.Parse(blueHex, System.Globalization.NumberStyles.HexNumber) / 255f,
                int.Parse(alphaHex, System.Globalization.NumberStyles.HexNumber) / 255f
            );
        }

        /// <summary>
        /// Alpha is not written. A channel of 0.5 becomes 128, which is 80 in hex.
        /// </summary>
        public static string ToHex(this UnityEngine.Color color) {
            int r = Mathf.RoundToInt(color.r * 255);
            int g = Mathf.RoundToInt(color.g * 255);
            int b = Mathf.RoundToInt(color.b * 255);
            return $"#{r:X2}{g:X2}{b:X2}";
        }

        public static string ToRGBString(this UnityEngine.Color color) {
            // Channels are printed as 0 to 1 floats, not 0 to 255.
            return $"RGB({color.r}, {color.g}, {color.b})";
        }
    }

    public static class ColorsExtended {
        public static UnityEngine.Color MixColors(params UnityEngine.Color[] colors)
        {
            // Alpha is summed too, so the result is a plain average of all four channels.
            UnityEngine.Color mixedColor = new UnityEngine.Color(0, 0, 0, 0);
            foreach (var color in colors)
            {
                mixedColor += color;
            }
            // An empty array divides by zero and gives NaN channels.
            mixedColor /= colors.Length;
            return mixedColor;
        }

        /// <summary>
        /// Mixes the receiver with the params colours (a plain average, as MixColors).
        /// </summary>
        public static UnityEngine.Color Mix(this UnityEngine.Color color, params UnityEngine.Color[] colors) => MixColors(new[] { color }.Concat(colors).ToArray());

        /// <summary>
        /// Image.color returns a copy, so a full new colour has to be assigned.
        /// </summary>
        public static void SetRed(this Image image, float red) => image.color = new UnityEngine.Color(red, image.color.g, image.color.b, image.color.a);
        public static void SetGreen(this Image image, float green) => image.color = new UnityEngine.Color(image.color.r, green, image.color.b, image.color.a);
        public static void SetBlue(this Image image, float blue) => image.color = new UnityEngine.Color(image.color.r, image.color.g, blue, image.color.a);
        public static void SetAlpha(this Image image, float alpha) => image.color = new UnityEngine.Color(image.color.r, image.color.g, image.color.b, alpha);

        /// <summary>
        /// Increase/decrease the brightness of the color usually between -1f and 1f (max and min brightness)
        /// </summary>
        /// <param name="color"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UnityEngine.Color SetBrightness(this UnityEngine.Color color, float value) //-1f to 1f
        {
            // Channels are multiplied, not added, so 1 keeps the colour, 0.5 halves it, and any
            // value at or below 0 gives black.
            return new UnityEngine.Color(
                Mathf.Clamp01(color.r * value),
                Mathf.Clamp01(color.g * value),
                Mathf.Clamp01(color.b * value),
                color.a
            );
        }

        /// <summary>
        /// Increase/decrease the contrast of the color usually between -255f and 255f (max and min contrast)
        /// </summary>
        /// <param name="color"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UnityEngine.Color SetContrast(this UnityEngine.Color color, float value) // -255f to 255f
        {
            // A value of 0 gives factor 1 and leaves the colour unchanged. Contrast pivots around
            // 0.5, and a value of 259 divides by zero.
            float factor = (259 * (value + 255)) / (255 * (259 - value));
            return new UnityEngine.Color(
                Mathf.Clamp01(factor * (color.r - 0.5f) + 0.5f),
                Mathf.Clamp01(factor * (color.g - 0.5f) + 0.5f),
                Mathf.Clamp01(factor * (color.b - 0.5f) + 0.5f),
                color.a
            );
        }

        /// <summary>
        /// Increase/decrease the saturation of the color usually between -1f and 1f (max and min saturation)
        /// </summary>
        /// <param name="color"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UnityEngine.Color SetSaturation(this UnityEngine.Color color, float value) // -1f to 1f
        {
            // The weights add up to 1, giving perceived luminance. A value of 1 keeps the colour,
            // 0 gives grey, and negatives push the hue to the opposite side.
            float avg = 0.3f * color.r + 0.59f * color.g + 0.11f * color.b;
            return new UnityEngine.Color(
                Mathf.Clamp01(avg + (color.r - avg) * value),
                Mathf.Clamp01(avg + (color.g - avg) * value),
                Mathf.Clamp01(avg + (color.b - avg) * value),
                color.a
            );
        }

        /// <summary>
        /// Invert all the colors in the passed color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static UnityEngine.Color Invert(this UnityEngine.Color color)
        {
            return new UnityEngine.Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
        }

        /// <summary>
        /// Changes the gamma of the color
        /// </summary>
        /// <param name="color"></param>
        /// <param name="gamma"></param>
        /// <returns></returns>
        public static UnityEngine.Color ApplyGamma(this UnityEngine.Color color, float gamma)
        {
            // A gamma of 2 raises each channel to 0.5, which brightens mid-tones; 0.5 → about
            // 0.707. A gamma of zero gives an infinite exponent.
            float g = 1f / gamma;
            return new UnityEngine.Color(
                Mathf.Clamp01(Mathf.Pow(color.r, g)),
                Mathf.Clamp01(Mathf.Pow(color.g, g)),
                Mathf.Clamp01(Mathf.Pow(color.b, g)),
                color.a
            );
        }

        /// <summary>
        /// converts the color into a gray scale (usually used for textures)
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static UnityEngine.Color Grayscale(this UnityEngine.Color color)
        {
            float average = 0.3f * color.r + 0.59f * color.g + 0.11f * color.b;
            return new UnityEngine.Color(average, average, average, color.a);
        }

        /// <summary>
        /// applies a vintage sepia look
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static UnityEngine.Color ApplySepiaTone(this UnityEngine.Color color)
        {
            // Each output channel mixes all three inputs, so every channel is read before any is
            // written. Clamping is needed because the weights in each row can add up to more than
            // 1.
            float r = Mathf.Clamp01((color.r * 0.393f) + (color.g * 0.769f) + (color.b * 0.189f));
            float g = Mathf.Clamp01((color.r * 0.349f) + (color.g * 0.686f) + (color.b * 0.168f));
            float b = Mathf.Clamp01((color.r * 0.272f) + (color.g * 0.534f) + (color.b * 0.131f));
            return new UnityEngine.Color(r, g, b, color.a);
        }

        public static UnityEngine.Color Tint(this UnityEngine.Color color, UnityEngine.Color tint, float strength)
        {
            // Lerp clamps strength to 0 to 1, and alpha blends as well.
            return UnityEngine.Color.Lerp(color, tint, strength);
        }

        public static UnityEngine.Color ShiftHue(UnityEngine.Color color, float degrees)
        {
            float h, s, v;
            UnityEngine.Color.RGBToHSV(color, out h, out s, out v);
            // Degrees are turned into a fraction of a full turn. C# % keeps the sign of the
            // dividend, so a negative result is wrapped back into 0..1 by adding a turn.
            h = ((h + degrees / 360) % 1 + 1) % 1;
            return UnityEngine.Color.HSVToRGB(h, s, v);
        }
    }
}
