/*
 * Checks NorroVik helpers that need no scene, each Fact building its own input and asserting exact
 * results, with a tolerance for floats. The areas covered are collections and conversions, colour
 * and vector maths, randomness, reflection, files and directories, strings, rich text, message
 * boxes, preference tables, save slots and KeyCode JSON. File tests write under DataDir from
 * TestEnv. The prefs and save tests point ValtetoPrefs.path there first, because tables and slots
 * are read from and written to that folder. Near is public and static so the engine tests can
 * share it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using NorroVik.Extensions;
using NorroVik.Extensions.Colors;
using NorroVik.Extensions.Encryption;
using NorroVik.Extensions.IO;
using NorroVik.Extensions.Math;
using NorroVik.Extensions.Random;
using NorroVik.Extensions.Reflection;
using NorroVik.Extensions.Shortcuts;
using NorroVik.Extensions.String;
using NorroVik.Extensions.TMPro;
using NorroVik.Extensions.WinAPI;
using NorroVik.JsonExtensions;
using NorroVik.Math;
using NorroVik.Options;
using NorroVik.Saves;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;
using NColor = NorroVik.Extensions.Colors.Color;
using NRandom = NorroVik.Extensions.Random.Random;

/// <summary>NorroVik's calls that need no scene: values, strings, reflection, files, prefs, saves, user32, cmd.exe.</summary>
public class NorroVikTests : TestEnv
{
    /// <summary>
    /// Passes only when every channel, alpha included, differs by less than eps. The default 0.003
    /// is just under one 8-bit step (1/255 ≈ 0.0039).
    /// </summary>
    public static void Near(Color want, Color got, float eps = 0.003f) =>
        Assert.True(Mathf.Abs(want.r - got.r) < eps && Mathf.Abs(want.g - got.g) < eps && Mathf.Abs(want.b - got.b) < eps && Mathf.Abs(want.a - got.a) < eps, $"want {want}, got {got}");

    /// <summary>
    /// Foo mixes public fields, a property and a private field. Bar gives numeric, text, boolean
    /// and nullable targets. Base and Target supply an inherited method and protected state for the
    /// reflection checks.
    /// </summary>
    class Foo { public int a = 1; public string b = "x"; public int P { get; set; } = 7; private int hidden = 3; }
    class Bar { public long n; public double d; public string s; public int i; public bool f; public int? o; public float? Q { get; set; } = 2; }
    class Base { protected int calls; public void Hit(int by) => calls += by; public int Calls => calls; }
    class Target : Base { public int val; public string Name { get; set; } }

    [Fact]
    public void L2_CollectionHelpers()
    {
        // Add yields the elements with 3 appended at the end.
        Assert.Equal(new[] { 1, 2, 3 }, new[] { 1, 2 }.Add(3));
        Assert.False(new int[0].HasElements());
        Assert.True(new List<int> { 1 }.HasElements());
        Assert.True(new[] { 4, 4 }.AllMatches(4));
        var reds = new List<Color> { Color.red, new Color(1, 0.005f, 0, 0) };
        Assert.False(reds.AllMatches(Color.red));        // exact Equals overload
        Assert.True(reds.AllMatches(Color.red, 0.01f));  // tolerance overload, alpha ignored
        Assert.Equal(1, true.ToInt());
        // 2 maps to false, so not every non-zero value counts as true.
        Assert.False(2.ToBool());
        var target = new Dictionary<string, int> { ["old"] = 9 };
        // CopyTo returns the target with its old contents replaced: old is gone and only k
        // remains.
        Assert.Same(target, new Dictionary<string, int> { ["k"] = 1 }.CopyTo(target));
        Assert.Equal(new[] { "k" }, target.Keys);
        var d = new Dictionary<string, int> { ["a"] = 1, ["a_1"] = 2 };
        // ForceAdd returns the key actually used. a and a_1 are taken, so the value lands under
        // a_2, while a free key such as b is used unchanged.
        Assert.Equal("a_2", d.ForceAdd("a", 3));
        Assert.Equal("b", d.ForceAdd("b", 4));
        // CheckNull returns true only for null and passes the value out in both cases.
        Assert.True(Extensions.CheckNull<string>(null, out var got) && got == null);
        Assert.False(Extensions.CheckNull("v", out got));
        Assert.Equal("v", got);
    }

    [Fact]
    public void L3_ObjectToDictionaryAndBack()
    {
        // With true, only the public fields and the property are returned; the no-argument call
        // also includes the private field hidden.
        var dict = new Foo().ToDictionary(true);
        // Ordinal ordering puts uppercase P before lowercase a and b.
        Assert.Equal(new[] { "P", "a", "b" }, dict.Keys.OrderBy(k => k, StringComparer.Ordinal));
        Assert.Equal(7, dict["P"]);
        Assert.Contains("hidden", new Foo().ToDictionary().Keys);
        // Values arrive as JSON-style types. Long 7 goes into int i and long 4 into int? o, and
        // null overwrites Q's default of 2; the unknown key is ignored.
        var bar = new Dictionary<string, object> { ["n"] = 5L, ["d"] = 1.5, ["s"] = "q", ["i"] = 7L, ["f"] = true, ["unknown"] = 1, ["o"] = 4L, ["Q"] = null }.FromDictionary<Bar>(true);
        Assert.Equal((5L, 1.5, "q", 7, true), (bar.n, bar.d, bar.s, bar.i, bar.f));
        Assert.True(bar.o == 4 && bar.Q == null);
    }

    [Fact]
    public void L4_ClearAllEventsEmptiesTheCallersDelegate()
    {
        int runs = 0;
        Action act = () => runs++;
        act += () => runs += 10;
        // The delegate is passed by ref, so the caller's own variable becomes null and neither
        // handler ever runs, leaving runs at 0.
        Extensions.ClearAllEvents(ref act);
        act?.Invoke();
        Assert.Null(act);
        Action<int> typed = n => runs += n;
        Extensions.ClearAllEvents(ref typed);
        Assert.Null(typed);
        Assert.Equal(0, runs);
    }

    [Fact]
    public void L6_OsCommandRunsThroughCmdAndExecutablePathFollowsTheDataFolder()
    {
        // Climbs from the test binary's folder until stubs/cmd is found. That folder is then put
        // first on the colon-separated PATH, so the cmd in it handles ExecuteOSCommand.
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "cmd"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        string oldPath = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "cmd") + ":" + oldPath);
        try
        {
            string outFile = Path.Combine(DataDir, "out.txt");
            Extensions.ExecuteOSCommand("echo hello world > " + outFile);
            // The command may finish later, so this polls up to 100 times every 50 ms, about 5 s,
            // until the file exists and ends in a newline.
            for (int i = 0; i < 100 && !(File.Exists(outFile) && File.ReadAllText(outFile).EndsWith("\n")); i++) System.Threading.Thread.Sleep(50);
            Assert.Equal("hello world\n", File.ReadAllText(outFile));
        }
        finally { Environment.SetEnvironmentVariable("PATH", oldPath); }
        // ExecutablePath is Application.dataPath with Program_Data replaced by Program.exe.
        Assert.Equal(Application.dataPath.Replace("Program_Data", "Program.exe"), ApplicationExt.ExecutablePath);
    }

    [Fact]
    public void L8_NamedColoursAndHex()
    {
        // FromHex reads RRGGBB or RRGGBBAA without a leading #. FF8000 gives (1, 128/255, 0) with
        // alpha 1, and a # prefix throws FormatException.
        Near(new Color(1, 128 / 255f, 0, 128 / 255f), NColor.FromHex("FF800080"));
        Near(new Color(1, 128 / 255f, 0, 1), NColor.FromHex("FF8000"));
        Assert.Throws<FormatException>(() => NColor.FromHex("#FF8000"));
        Near(new Color(128 / 255f, 0, 128 / 255f, 1), NColor.purple);
        Near(NColor.FromRGB(50, 205, 50), NColor.lime);
        // ToHex drops alpha and rounds each channel: 0.5 * 255 = 127.5 becomes 128, written 80.
        Assert.Equal("#80FF00", new Color(0.5f, 1, 0, 0.2f).ToHex());
        // Channels are printed as 0..1 values, so red reads 1, 0, 0.
        Assert.Equal("RGB(1, 0, 0)", Color.red.ToRGBString());
    }

    [Fact]
    public void L9_ColourAdjustmentsAndMixKeepsTheReceiver()
    {
        // A brightness of 0.5 halves each channel here, and -1 takes white all the way to black.
        Near(new Color(0.4f, 0.2f, 0.1f, 1), new Color(0.8f, 0.4f, 0.2f, 1).SetBrightness(0.5f));
        Near(Color.black, Color.white.SetBrightness(-1));
        // Zero saturation turns red into 0.3 grey, a luminance-weighted value rather than red's
        // HSV value of 1.
        Near(new Color(0.3f, 0.3f, 0.3f, 1), Color.red.SetSaturation(0));
        // Invert flips each RGB channel, so 0.8 becomes 0.2, and keeps alpha.
        Near(new Color(0.2f, 0.6f, 1, 0.5f), new Color(0.8f, 0.4f, 0, 0.5f).Invert());
        // Rotating red's hue by 120 degrees gives green.
        Near(Color.green, ColorsExtended.ShiftHue(Color.red, 120));
        // Both mixing forms average channel by channel: red and blue give (0.5, 0, 0.5), and white
        // and black give 0.5 grey.
        Near(new Color(0.5f, 0, 0.5f, 1), ColorsExtended.MixColors(Color.red, new Color(0, 0, 1, 1)));
        Near(new Color(0.5f, 0.5f, 0.5f, 1), Color.white.Mix(Color.black));
    }

    [Fact]
    public void L10_VectorRoundingClampAndInverseLerp()
    {
        // Halves round to even, so 0.5 goes to 0 and 1.5 to 2; Round on the Vector4 likewise takes
        // 2.5 to 2.
        Assert.Equal(new Vector2(0, 2), new Vector2(0.5f, 1.5f).RoundToInt());
        // Each axis snaps to the nearest multiple of 0.25: 0.3 to 0.25, 0.6 to 0.5 and 0.9 to 1.
        Assert.True(new Vector3(0.25f, 0.5f, 1) == new Vector3(0.3f, 0.6f, 0.9f).RoundTo(0.25f));
        // The three minimums come first, then the three maximums.
        Assert.Equal(new Vector3(1, 5, 3), new Vector3(0, 9, 3).Clamp(1, 1, 1, 5, 5, 5));
        // Each axis is (5 - 0) / (max - 0): 5/10, 5/20 and 5/5.
        Assert.True(new Vector3(0.5f, 0.25f, 1) == VectorExtensions.InverseLerp(Vector3.zero, new Vector3(10, 20, 5), 5));
        Assert.Equal(new Vector4(2, 2, -1, 1), new Vector4(2.5f, 1.5f, -0.6f, 1).Round());
    }

    [Fact]
    public void L12_RandomPicksShuffleAndRandomVectors()
    {
        var list = new List<string> { "a", "b", "c" };
        // 300 draws from three items should reach every item; missing one is vanishingly unlikely.
        var seen = Enumerable.Range(0, 300).Select(_ => list.RandomElement()).Distinct().OrderBy(s => s);
        Assert.Equal(list, seen);
        // An empty list throws ArgumentOutOfRangeException instead of returning a default.
        Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().RandomElement());
        // The range below expects roughly 1 in 4 for 3, about 2000 of 8000. 0 always yields true
        // and -1 yields false.
        Assert.True(NRandom.Bool(0));
        Assert.False(NRandom.Bool(-1));
        int yes = Enumerable.Range(0, 8000).Count(_ => NRandom.Bool(3));
        Assert.InRange(yes, 1600, 2400);
        Assert.Contains(new Dictionary<int, string> { [4] = "x", [5] = "y" }.RandomKey(), new[] { 4, 5 });
        // Both algorithms shuffle in place and return the same array. They keep all 20 values and
        // change their order, and an unchanged order has chance 1/20!.
        foreach (int algorithm in new[] { 0, 1 })
        {
            var arr = Enumerable.Range(0, 20).ToArray();
            Assert.Same(arr, arr.Shuffle(algorithm));
            Assert.Equal(Enumerable.Range(0, 20), arr.OrderBy(x => x));
            Assert.NotEqual(Enumerable.Range(0, 20), arr);
        }
        var v = Vector3.zero;
        // v is filled in place; the first three range values are the per-axis minimums and the
        // last three the maximums.
        v.RandomVector3(new Vector3Range(1f, 2f, 3f, 1.5f, 2.5f, 3.5f));
        Assert.InRange(v.x, 1, 1.5f); Assert.InRange(v.y, 2, 2.5f); Assert.InRange(v.z, 3, 3.5f);
        var v2 = Vector2.zero;
        v2.RandomVector2(new Vector2Range(5, 5, 6, 6));
        Assert.InRange(v2.x, 5, 6);
        var v4 = new Vector4();
        v4.RandomVector4(new Vector4Range(7, 7, 7, 7, 8, 8, 8, 8));
        Assert.InRange(v4.w, 7, 8);
    }

    [Fact]
    public void L13_MinMaxBoundsRoundingAndDraws()
    {
        // The bounds are not swapped when min exceeds max; one end is pulled to the other, giving
        // (3, 3). Setting min to 6 later likewise pushes max up to 6.
        var swapped = new MinMax(5, 3);
        Assert.Equal((3f, 3f), (swapped.min, swapped.max));
        var m = new MinMax(1.7f, 4.6f);
        // For 1.7..4.6, intMin and intMax drop the fraction (1, 4), and roundedMin and roundedMax
        // round (2, 5). roundedDifference is 5 - 2 = 3 and difference is 2.9.
        Assert.Equal((1, 4, 2f, 5f, 3), (m.intMin, m.intMax, m.roundedMin, m.roundedMax, m.roundedDifference));
        Assert.Equal(2.9f, m.difference, 4);
        m.min = 6;
        Assert.Equal(6, m.max);
        var r = new MinMax(2, 5);
        // For (2, 5) the integer draws stay within 2..4, while Between stays within 2..5.
        Assert.All(Enumerable.Range(0, 50).Select(_ => r.IntegerBetween()), n => Assert.InRange(n, 2, 4));
        Assert.All(Enumerable.Range(0, 50).Select(_ => r.Between()), f => Assert.InRange(f, 2, 5));
        Assert.All(Enumerable.Range(0, 50).Select(_ => NRandom.RangeInt(r)), n => Assert.InRange(n, 2, 4));
        Assert.True(new MinMax(1, 1).Roll());
    }

    [Fact]
    public void L15_ReflectionSetValueCallsAndBaseClass()
    {
        var t = new Target();
        // SetValue converts to the member's type, turning "42" into int val and 5 into string
        // Name. An unknown name throws ArgumentException whose message contains it.
        t.SetValue("val", "42");
        t.SetValue("Name", 5);
        Assert.Equal((42, "5"), (t.val, t.Name));
        Assert.Contains("nope", Assert.Throws<ArgumentException>(() => t.SetValue("nope", 1)).Message);
        var all = new List<Target> { new Target(), new Target() };
        all.SetValueForAll("val", 3);
        // Hit(2) is invoked on each element, reaching the method Target inherits from Base.
        all.ExecuteForAll("Hit", 2);
        Assert.All(all, x => Assert.Equal((3, 2), (x.val, x.Calls)));
        // The returned methods report Hit with Base as the declaring type.
        Assert.All(all.GetAllCalls("Hit", 1), mi => Assert.Equal(("Hit", typeof(Base)), (mi.Name, mi.DeclaringType)));
        // GetBaseClass gives the immediate base, Base for Target and object for Base. IsInherited
        // is false when both type arguments are the same.
        Assert.Equal(typeof(Base), ReflectionExtended.GetBaseClass(t));
        Assert.Equal(typeof(object), ReflectionExtended.GetBaseClass(new Base()));
        Assert.True(ReflectionExtended.IsInherited<Target, Base>(t));
        Assert.False(ReflectionExtended.IsInherited<Base, Base>(new Base()));
        Assert.NotNull(ReflectionExtended.GetMethodInfo(t, "Hit"));
        // Auto-property backing fields have names containing '<'; excluding them leaves val as the
        // only field reported for Target.
        Assert.Equal(new[] { "val" }, ReflectionExtended.GetFields(t).Where(f => !f.Name.Contains("<")).Select(f => f.Name));
    }

    [Fact]
    public void L16_CopyDirectoryRenameAndWin32Names()
    {
        string src = Path.Combine(DataDir, "src"), dest = Path.Combine(DataDir, "dest");
        Directory.CreateDirectory(Path.Combine(src, "sub"));
        File.WriteAllText(Path.Combine(src, "sub", "a.txt"), "A");
        File.WriteAllText(Path.Combine(src, "a.txt.meta"), "M");
        // Copying into a missing destination throws an IOException. After the folder exists,
        // passing true copies into sub and skips .meta files.
        Assert.ThrowsAny<IOException>(() => DirectoryExtended.CopyDirectory(src, dest));
        Directory.CreateDirectory(dest);
        DirectoryExtended.CopyDirectory(src, dest, true);
        Assert.Equal("A", File.ReadAllText(Path.Combine(dest, "sub", "a.txt")));
        Assert.False(File.Exists(Path.Combine(dest, "a.txt.meta")));

        string a = Path.Combine(dest, "a.txt"), b = Path.Combine(dest, "b.txt");
        File.WriteAllText(a, "1"); File.WriteAllText(b, "2");
        // Without the second argument, a rename onto an existing b.txt leaves a in place. With
        // true, the file moves to b (1).txt and b.txt is kept.
        new FileInfo(a).Rename("b");
        Assert.True(File.Exists(a));
        new FileInfo(a).Rename("b", true);
        Assert.Equal("1", File.ReadAllText(Path.Combine(dest, "b (1).txt")));
        Assert.False(File.Exists(a));

        Assert.True("ok.txt".IsValidWin32FileName());
        // Rejected here: the reserved name con even with an extension, a trailing dot, a leading
        // space and a path separator.
        Assert.False("con.txt".IsValidWin32FileName());
        Assert.False("end.".IsValidWin32FileName());
        Assert.False(" x".IsValidWin32FileName());
        Assert.False("a/b".IsValidWin32FileName());
    }

    [Fact]
    public void L18_StringHelpers()
    {
        // Dollar sign, thousands separator and two decimals.
        Assert.Equal("$1,234.50", StringTools.FormatToMoney(1234.5f));
        Assert.Equal("hello", "he--llo".RemoveString("--"));
        Assert.Equal("Hi", "  hi ".CapitalizeFirst());
        Assert.Equal("Ab Cd", "ab cd".CapitalizeAll());
        Assert.Equal("Hello. World! Yes? Ok... Go", StringTools.CorrectCapitalization("hello. world! yes? ok... go"));
        Assert.Equal("Hello i am here", StringTools.CorrectCapitalization("hello i am here"));
        Assert.Equal("I'm here and I think I've", StringTools.CorrectCapitalization("im here and i think ive", true));
        // Seconds are rounded, with halves to even, and values under 60 print without minutes,
        // otherwise as m:ss with no hours. 59.6 becomes 1:00, 119.6 becomes 2:00, 2.5 becomes 2
        // and 3600 becomes 60:00.
        Assert.Equal(new[] { "0", "59", "1:00", "1:00", "1:05", "2:00", "2", "60:00" },
            new[] { 0, 59.4f, 59.6f, 60, 65, 119.6f, 2.5f, 3600 }.Select(StringTools.SecondsToTime));
        Assert.True("HeLLo".ContainsUnsensitive("ell"));
        Assert.Equal(("[x]", "*x*", "(x)"), ("x".Wrap("[", "]"), "x".Wrap("*"), "x".Wrap('(', ')')));
        Assert.Equal(("07", "12"), (7.FormatToDateNumber(), 12.FormatToDateNumber()));
        // Reverse keeps the emoji's surrogate pair together, while ReverseQuick reverses single
        // chars and splits it, so its output differs.
        Assert.Equal("b😀a", "a😀b".Reverse());
        Assert.NotEqual("b😀a", "a😀b".ReverseQuick());
        Assert.Equal("aaabnn", "banana".SortAlphabetically());
        // é counts as Unicode; plain ASCII letters do not.
        Assert.True("café".ContainsUnicode());
        Assert.False("cafe".ContainsUnicode());
    }

    [Fact]
    public void L19_RichTextLayers()
    {
        // Each part gets a #RRGGBB color tag in front, and no closing tags are added.
        Assert.Equal("<color=#FF0000>Hi <color=#00FF00>there", TMProUtil.ColorText(("Hi ", Color.red), ("there", Color.green)));
        // The text is written twice: first in the background colour, then after a voffset and a
        // -0.8% pos in the foreground colour. With a prefix, each line gets the prefix on its
        // background copy and <sprite=4> on its foreground copy.
        Assert.Equal("<color=#000000>hi<voffset=0.07em><pos=-0.8%><color=#FFFFFF>hi", TMProUtil.TextAddBG("hi", Color.white, Color.black));
        Assert.Equal("<color=#000000>>a<voffset=0.07em><pos=-0.8%><color=#FFFFFF><sprite=4>a\n<color=#000000>>b<voffset=0.07em><pos=-0.8%><color=#FFFFFF><sprite=4>b",
            TMProUtil.TextAddBG("a\nb", Color.white, Color.black, ">"));
    }

    [Fact]
    public void L22_MessageBoxAnswersItsDefaultButtonThroughUser32()
    {
        // Each result is the answer of the default button. That is Ok for a plain box and Yes for
        // YesNo; with Button2 as default it is Retry for AbortRetryIgnore and Cancel for
        // RetryCancel.
        Assert.Equal(User32.MessageBoxResult.Ok, User32.MessageBox("hi"));
        Assert.Equal(User32.MessageBoxResult.Yes, User32.MessageBox("Sure?", "Ask", User32.MessageBoxButtons.YesNo, User32.MessageBoxIcon.Warning));
        Assert.Equal(User32.MessageBoxResult.Retry, User32.MessageBox("Again?", "Disk", User32.MessageBoxButtons.AbortRetryIgnore,
            User32.MessageBoxIcon.Error, User32.MessageBoxDefaultButton.Button2));
        Assert.Equal(User32.MessageBoxResult.Cancel, User32.MessageBox("Go?", "Net", User32.MessageBoxButtons.RetryCancel, button: User32.MessageBoxDefaultButton.Button2));
    }

    [Fact]
    public void L23_HaxeShortcuts()
    {
        // setFPS sets Application.targetFrameRate, and colorFromRGB scales 0..255 to 0..1, giving
        // about 0.502 for 128.
        Haxe.flixel.setFPS(30);
        Assert.Equal(30, Application.targetFrameRate);
        Near(new Color(1, 0.5f, 0, 1), Haxe.flixel.colorFromRGB(255, 128, 0));
        Assert.Equal(("ABC", "abc"), ("abC".toUpperCase(), "AbC".toLowerCase()));
        // Console output is captured and restored in finally, to check that trace prints with a
        // [log] prefix.
        var log = new StringWriter(); var old = Console.Out; Console.SetOut(log);
        try { Haxe.trace("traced"); } finally { Console.SetOut(old); }
        Assert.Equal("[log] traced", log.ToString().Trim());
    }

    [Fact]
    public void L24_PrefsTablesNestedKeysAndEncryption()
    {
        // Table u is stored as u..json under path. GetFilePath with false names the plain .json
        // file, and the encrypted form uses .taldi.
        ValtetoPrefs.path = DataDir;
        ValtetoPrefs.CreateJsonFile("u", new Dictionary<string, object> { ["Gameplay"] = new Dictionary<string, object> { ["FieldOfView"] = 80 } });
        // A dotted key walks nested objects, so Gameplay.FieldOfView reads 80.
        Assert.Equal(80, ValtetoPrefs.GetValue("u", "Gameplay.FieldOfView", 0));
        Assert.True(File.Exists(Path.Combine(DataDir, "u..json")));
        Assert.Equal(Path.Combine(DataDir, "options..json"), ValtetoPrefs.GetFilePath("options", false));

        ValtetoPrefs.SetValue("t", "audio.volume", 0.5f);
        ValtetoPrefs.SetValue("t", "name", "Ann");
        ValtetoPrefs.CreateJsonFile("t", new Dictionary<string, object> { ["level"] = 2 });   // keeps what is not flushed yet
        // A missing key with no default reads as null. Missing keys are stored with their default
        // (nick, missing.count) unless setIfDefaultValue is false, which is why other never
        // reaches disk.
        Assert.Null(ValtetoPrefs.GetValue<string>("t", "nick"));
        Assert.Equal(0.5f, ValtetoPrefs.GetValue("t", "audio.volume", 1f));
        Assert.Equal(3, ValtetoPrefs.GetValue("t", "missing.count", 3));
        Assert.Equal(9, ValtetoPrefs.GetValue("t", "other", 9, setIfDefaultValue: false));
        // Flush writes pending values, and dotted keys are stored as nested objects, so
        // audio.volume comes back under audio then volume.
        ValtetoPrefs.Flush("t");
        var onDisk = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(ValtetoPrefs.GetFilePath("t", false)));
        Assert.Equal(new[] { "audio", "level", "missing", "name", "nick" }, onDisk.Keys.OrderBy(k => k));
        Assert.Equal(0.5, Convert.ToDouble(((Dictionary<string, object>)ValtetoPrefs.GetTable("t")["audio"])["volume"]));
        ValtetoPrefs.Flush("never-set");   // nothing pending: nothing written
        Assert.False(ValtetoPrefs.TableExists("never-set"));

        // The encrypted table is written to e..taldi as Base64 AES ciphertext of compact JSON. The
        // wrong password throws, and TableExists needs true to look for the encrypted file.
        ValtetoPrefs.SetValue("e", "k", "v", true, "pw");
        ValtetoPrefs.Flush("e");
        byte[] stored = Convert.FromBase64String(File.ReadAllText(Path.Combine(DataDir, "e..taldi")));
        Assert.Equal("{\"k\":\"v\"}", AESEncryption.DecryptText(stored, "pw"));
        Assert.ThrowsAny<CryptographicException>(() => AESEncryption.DecryptText(stored, "wrong"));
        Assert.True(ValtetoPrefs.TableExists("e", true));
    }

    /// <summary>
    /// PlayerFile subtype with two public fields, so Save has values to serialise.
    /// </summary>
    public class Slot : PlayerFile { public int coins; public string hero = "Ann"; }

    [Fact]
    public void L25_SaveSlotsLiveInTheSavesFolderAndSaveWritesTheFile()
    {
        ValtetoPrefs.path = DataDir;
        // SetupFile creates slot 0 as Saves/0..taldi under the prefs path, with no other .taldi
        // file anywhere below DataDir.
        SaveFiles.SetupFile();
        string slot0 = Path.Combine(DataDir, "Saves", "0..taldi");
        Assert.True(File.Exists(slot0));
        Assert.Equal(new[] { slot0 }, Directory.GetFiles(DataDir, "*.taldi", SearchOption.AllDirectories));
        SaveFiles.Save();   // a PlayerFile with no fields has nothing to write

        SaveFiles.file = new Slot { coins = 5 };
        SaveFiles.Save();
        // Save encrypts the JSON of the current file's fields with passkey into the slot file.
        string json = AESEncryption.DecryptText(Convert.FromBase64String(File.ReadAllText(slot0)), SaveFiles.passkey);
        Assert.Equal("{\"coins\":5,\"hero\":\"Ann\"}", json);

        var log = new StringWriter(); var old = Console.Out; Console.SetOut(log);
        // Slot 2 is missing, so a warning is logged and loadedFile stays 0, the only slot present.
        // Load then sets loaded and leaves a plain PlayerFile rather than a Slot.
        try { SaveFiles.SetFile(2); } finally { Console.SetOut(old); }
        Assert.Equal(0, SaveFiles.loadedFile);
        Assert.Contains("[warn] [SaveFiles] Save file at slot 2! Trying slot 1...", log.ToString());
        SaveFiles.Load();
        Assert.True(SaveFiles.loaded);
        Assert.IsType<PlayerFile>(SaveFiles.file);
    }

    [Fact]
    public void L25_SaveWritesWhatWasSetOnTheSlotTable()
    {
        // Only the Saves folder is created, with no SetupFile call. The value set on saveTable is
        // what Save writes, since a bare PlayerFile has no fields of its own.
        Directory.CreateDirectory(Path.Combine(DataDir, "Saves"));
        SaveFiles.file = new PlayerFile();
        ValtetoPrefs.SetValue(SaveFiles.saveTable, "coins", 7, true, SaveFiles.passkey);
        SaveFiles.Save();
        string text = File.ReadAllText(ValtetoPrefs.GetFilePath(SaveFiles.saveTable, true));
        Assert.Equal("{\"coins\":7}", AESEncryption.DecryptText(Convert.FromBase64String(text), SaveFiles.passkey));
    }

    [Fact]
    public void L26_SerializedKeyCodeJson()
    {
        // The key is written as its enum name and read from either a name or its number (97 is A).
        // An unknown name or null becomes KeyCode.None instead of throwing.
        Assert.Equal("{\"key\":\"Space\"}", JsonConvert.SerializeObject(new SerializedKeyCode(KeyCode.Space)));
        Assert.Equal(KeyCode.A, JsonConvert.DeserializeObject<SerializedKeyCode>("{\"key\":\"A\"}").key);
        Assert.Equal(KeyCode.A, JsonConvert.DeserializeObject<SerializedKeyCode>("{\"key\":97}").key);
        Assert.Equal(KeyCode.None, JsonConvert.DeserializeObject<SerializedKeyCode>("{\"key\":\"Nope\"}").key);
        Assert.Equal(KeyCode.None, JsonConvert.DeserializeObject<SerializedKeyCode>("{\"key\":null}").key);
        var x = new SerializedKeyCode(KeyCode.Q);
        // Equality and hash code follow the wrapped key.
        Assert.True(x.Equals(new SerializedKeyCode(KeyCode.Q)) && x.GetHashCode() == new SerializedKeyCode(KeyCode.Q).GetHashCode());
        Assert.False(x.Equals(new SerializedKeyCode(KeyCode.W)));
    }
}
