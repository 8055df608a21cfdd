// Stand-in for string.Split(string) of the .NET Standard 2.1 profile Unity's scripts build against;
// net48's string class lacks that overload. In the global namespace so every file sees it.
using System;

public static class StringSplitStandIn
{
    public static string[] Split(this string text, string separator, StringSplitOptions options = StringSplitOptions.None)
        => text.Split(new[] { separator }, options);
}
