/*
 * Builds TextMeshPro rich-text strings. TextAddBG draws each line twice: first in color2 after
 * symbolStarter, then, raised and moved back by the voffset and pos tags, in color1 after an
 * optional sprite, so the two copies overlap into a layered look. ColorText concatenates segments,
 * each opened with its own color tag.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

namespace NorroVik.Extensions.TMPro
{
    /// <summary>
    /// Extensions of TextMeshPro
    /// </summary>
    public static class TMProUtil
    {
        /// <summary>
        /// Makes a text have a dilate based background
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color1"></param>
        /// <param name="color2"></param>
        /// <param name="symbolStarter"></param>
        /// <returns></returns>
        public static string TextAddBG(string text, Color color1, Color color2, string symbolStarter = "")
        {
            string color = ColorUtility.ToHtmlStringRGB(color1);
            string color2s = ColorUtility.ToHtmlStringRGB(color2);

            // Any non-empty starter also puts sprite index 4 before the front copy.
            string symbol = symbolStarter != "" ? "<sprite=4>" : "";

            string returnValue = "";

            if (text.Contains("\n"))
            {
                string[] array = text.Split("\n");

                foreach (string arrayText in array)
                {
                    returnValue += string.Format("<color=#{1}>{3}{0}<voffset=0.07em><pos=-0.8%><color=#{2}>{4}{0}", arrayText, color2s, color, symbolStarter, symbol) + "\n";

                }

                if (returnValue.EndsWith("\n"))
                {
                    // Every line got a trailing newline, so the last one is removed to match the
                    // input's line count.
                    returnValue = returnValue.Remove(returnValue.Length - 1, 1);
                }

            }
            else
            {
                returnValue = string.Format("<color=#{1}>{3}{0}<voffset=0.07em><pos=-0.8%><color=#{2}>{4}{0}", text, color2s, color, symbolStarter, symbol);
            }

            return returnValue;
        }
        public static string ColorText(params (string, Color)[] text)
        {
            string full = "";

            foreach ((string textPart, Color color) in text)
            {
                // Color tags are never closed; each segment's tag overrides the previous one.
                full += "<color=" + NorroVik.Extensions.Colors.Color.ToHex(color) + ">" + textPart;
            }

            return full;
        }
    }
}
