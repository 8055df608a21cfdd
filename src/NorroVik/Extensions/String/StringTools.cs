/*
 * Formats and tests strings: currency output, capitalization, time display, wrapping, reversal and
 * character checks. CapitalizeFirst feeds both CapitalizeAll and CorrectCapitalization, so a
 * change to its trimming changes all three.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace NorroVik.Extensions.String
{
    public static class StringTools
    {
        public static string FormatToMoney(float money, string culture = "en-US")
        {
            // C2 is currency with two decimals in the given culture with user overrides off, so
            // 1234.5 in en-US gives "$1,234.50".
            return money.ToString("C2", new CultureInfo(culture, false));
        }
        public static string RemoveString(this string input, string remove)
        {
            return input.Replace(remove, "");
        }
        public static string CapitalizeFirstLetter(string input)
        {
            // Null or whitespace-only input returns unchanged; otherwise surrounding whitespace is
            // trimmed before the first character is uppercased, so " ab " gives "Ab".
            if (string.IsNullOrWhiteSpace(input)) return input;

            input = input.Trim();

            return char.ToUpper(input[0]) + input.Substring(1);
        }
        public static string CapitalizeFirst(this string input)
        {
            return CapitalizeFirstLetter(input);
        }
        public static string CapitalizeAllCharacters(string input)
        {
            // Splits on single spaces only; consecutive spaces give empty words, which pass
            // through unchanged and so keep the spacing.
            string[] array = input.Split(' ');

            for (int i = 0; i < array.Length; i++)
            {
                // Words are joined back with single spaces, so "ab cd" gives "Ab Cd".
                array[i] = array[i].CapitalizeFirst();
            }

            return string.Join(" ", array);
        }
        public static string CapitalizeAll(this string input)
        {
            return CapitalizeAllCharacters(input);
        }
        public static string CorrectCapitalization(string input, bool correctIs = false)
        {

            var toCorrect = new Dictionary<string, string>
            {
                { "i", "I" }, // special cases like 'i' when it's alone
                { "im", "I'm"  },
                { "i'm", "I'm"  },
                { "ive", "I've" },
                { "i've", "I've" },

            };

            var dots = new string[] { "!", "?", ".", "..." };


            // Each space becomes the head of the following part, so joining with an empty
            // separator restores the spacing: "ok. yes" gives "ok." and " yes".
            var parts = input.Replace(" ", "{BREAK} ").Split("{BREAK}"); // adds the delimiter

            // CapitalizeFirst trims, so leading whitespace of the whole input is dropped.
            parts[0] = parts[0].CapitalizeFirst();


            for (int i = 0; i < parts.Length; i++)
            {
                foreach (var dot in dots)
                {
                    // With correctIs, a word of the table (any case, its leading space kept) is
                    // replaced, so "im" and "Im" become "I'm".
                    if (correctIs && toCorrect.ContainsKey(parts[i].Trim().ToLower()))
                    {
                        parts[i] = parts[i].Replace(parts[i].Trim(), toCorrect[parts[i].Trim().ToLower()]);
                    }

                    // Capitalizing the next part trims its leading space, so the space is put back
                    // at the end of this part: "ok." and " yes" become "ok. " and "Yes". The last
                    // part has no follower and is skipped.
                    if (i + 1 < parts.Length && parts[i].EndsWith(dot))
                    {
                        parts[i] = parts[i] + " ";
                        parts[i + 1] = parts[i + 1].CapitalizeFirst();
                    }
                }
            }

            return string.Join("", parts);
        }
        public static string SecondsToTime(float time)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 seconds and 3.5 gives 4.
            time = (float)System.Math.Round(time);
            float minute = Mathf.Floor(time / 60);
            // The total is rounded first and seconds are padded after minutes, so 119.6 gives "2:00" and 65 gives "1:05".
            float second = time % 60;

            // Under a minute both the minutes and the padding are omitted, so 5 gives "5".
            return (minute == 0 ? "" : (minute + ":")) + second.ToString(minute == 0 ? "0" : "00");
        }
        public static bool ContainsUnsensitive(this string str, string value)
        {
            return str.ToLower().Contains(value.ToLower());
        }
        public static string Wrap(this string str, string wrapChar, string secondary = "")
        {
            // Without a secondary the same marker closes the string, so "x" wrapped in "*" gives
            // "*x*"; with one, "(" and ")" give "(x)".
            if (string.IsNullOrEmpty(secondary))
            {
                return wrapChar + str + wrapChar;
            }
            else
            {
                return wrapChar + str + secondary;
            }
        }
        public static string Wrap(this string str, char wrapChar, char secondary)
        {
            return str.Wrap(wrapChar.ToString(), secondary.ToString());
        }
        public static string FormatToDateNumber(this int val)
        {
            // Pads one-character numbers with a zero, so 7 gives "07" and 12 stays "12".
            return (val.ToString().ToCharArray().Length < 2 ? "0" : "") + val.ToString();
        }
        public static string Reverse(this string input)
        {
            char[] output = new char[input.Length];
            int forwards = 0;
            int backwards = input.Length - 1;

            while (forwards < input.Length)
            {
                // A low surrogate preceded by a high surrogate is copied as a pair in its original
                // order, with both indexes taking an extra step; "a" followed by a pair H L gives
                // H L a.
                if (input[backwards] >= 0xDC00 && input[backwards] <= 0xDFFF && backwards > 0 &&
                    input[backwards - 1] >= 0xD800 && input[backwards - 1] <= 0xDBFF)
                {
                    // preserve character order in multi-unit unicode
                    output[forwards + 1] = input[backwards]; output[forwards++] = input[--backwards];
                }
                else
                {
                    output[forwards] = input[backwards];
                }
                forwards++; backwards--;
            }
            return new string(output);
        }
        public static string ReverseQuick(this string input)
        {
            char[] charArray = input.ToCharArray();
            // Reverses raw UTF-16 units, so unlike Reverse it swaps the two halves of a surrogate
            // pair.
            Array.Reverse(charArray);
            return new string(charArray);
        }
        public static string SortAlphabetically(this string input)
        {
            char[] tempArray = input.ToArray();
            // Sorts by char code, so uppercase comes before lowercase: "baB" gives "Bab".
            Array.Sort(tempArray);
            return new string(tempArray);
        }
        public static bool ContainsUnicode(this string input)
        {
            // Any UTF-16 unit above 127, meaning any non-ASCII character, gives true.
            return input.Any(c => c > 127);
        }
        public static bool ContainsUnicodeCategory(string input, UnicodeCategory category)
        {
            // Each UTF-16 unit is tested alone, so characters outside the basic plane are reported
            // as Surrogate.
            return input.Any(c => Char.GetUnicodeCategory(c) == category);
        }
    }
}
