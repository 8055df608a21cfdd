// Stand-in for TextMeshPro's TMP_Text, TextMeshProUGUI, TMP_TextInfo, TMP_CharacterInfo and FontStyles (TMPro package,
// not available here). Setting text refreshes textInfo at once (rich-text tags are not characters; <br> is '\n', a
// <sprite> is one character) and prints "[text] object: text" (tags left out) when it changes on an active object.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, Strikethrough = 64 }

    public struct TMP_CharacterInfo
    {
        public char character;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
    }

    public abstract class TMP_Text : Graphic
    {
        private static readonly HashSet<string> Tags = new HashSet<string> { "b", "i", "u", "s", "color", "size", "sprite",
            "br", "alpha", "mark", "gradient", "voffset", "pos", "font", "align", "line-height", "cspace", "mspace", "indent",
            "line-indent", "link", "lowercase", "uppercase", "allcaps", "smallcaps", "sup", "sub", "nobr", "noparse", "page",
            "space", "style", "width", "rotate", "margin", "material", "font-weight" };

        [SerializeField] private string m_text = "";
        /// <summary>
        /// Nothing here reads maxVisibleCharacters or fontStyle, so they only hold what scripts
        /// set, unlike TMP, where they limit the drawn characters and style the text.
        /// </summary>
        public int maxVisibleCharacters = 99999;
        public FontStyles fontStyle;
        private TMP_TextInfo info;
        private string parsed, shown;

        public string text
        {
            get => m_text ?? "";
            set
            {
                value = value ?? "";
                if (value == text) return;
                m_text = value;
                Parse();
                if (gameObject.activeInHierarchy) Console.WriteLine("[text] " + gameObject.name + ": " + shown.Replace("\r", "").Replace("\n", "\\n"));
            }
        }

        /// <summary>
        /// Unlike TMP, where textInfo follows new text only after a mesh update such as
        /// ForceMeshUpdate, here it reparses on read whenever text differs from what was last
        /// parsed.
        /// </summary>
        public TMP_TextInfo textInfo
        {
            get { if (info == null || parsed != text) Parse(); return info; }
        }

        private void Parse()
        {
            string s = text;
            var chars = new List<char>();
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int j = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (j > i)
                {
                    string tag = s.Substring(i + 1, j - i - 1);
                    string tagName = tag.TrimStart('/').Split('=', ' ')[0].ToLowerInvariant();
                    if (tag.StartsWith("#") || Tags.Contains(tagName))
                    {
                        bool open = !tag.StartsWith("/");
                        if (open && tagName == "br") { chars.Add('\n'); sb.Append('\n'); }
                        if (open && tagName == "sprite") { chars.Add('\uE000'); sb.Append(s, i, j - i + 1); }
                        i = j;
                        continue;
                    }
                }
                chars.Add(s[i]);
                sb.Append(s[i]);
            }
            if (info == null) info = new TMP_TextInfo();
            int size = info.characterInfo.Length;
            while (size < chars.Count + 1) size *= 2;
            if (size != info.characterInfo.Length) Array.Resize(ref info.characterInfo, size);
            for (int k = 0; k < chars.Count; k++) info.characterInfo[k].character = chars[k];
            info.characterCount = chars.Count;
            parsed = s;
            shown = sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
