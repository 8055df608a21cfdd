/*
 * Tests whether a string can be used as a Windows file name.
 */
namespace NorroVik.Extensions.IO {
    using System.IO;
    using System.Linq;

    public static class PathExtended
    {
        /// <summary>
        /// Device names are compared in lower case against the name without its extension, so
        /// `CON.txt` and `Com1` are both rejected.
        /// </summary>
        public static readonly string[] ReservedNames = new string[]
        {
            "con", "prn", "aux", "nul", "com1", "com2", "com3", "com4", "com5", "com6", "com7", "com8", "com9", "lpt1",
            "lpt2", "lpt3", "lpt4", "lpt5", "lpt6", "lpt7", "lpt8", "lpt9"
        };

        public static bool IsValidWin32FileName( this string filename )
        {
            // The name must be non-blank and at most 255 characters. It must not contain
            // characters invalid on the running platform, start or end with a space, or end with a
            // dot.
            return
                !string.IsNullOrWhiteSpace(filename) &&
                filename.Length <= 255 &&
                filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                !ReservedNames.Contains(Path.GetFileNameWithoutExtension(filename).ToLower()) &&
                !filename.StartsWith(" ") && !filename.EndsWith(" ") &&
                !filename.EndsWith(".");
        }
    }
}
