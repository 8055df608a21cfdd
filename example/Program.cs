// Example: calls a few of NorroVik's jobs (src/NorroVik) on input it makes and prints what comes back.
// Run: mono example/bin/Debug/net48/Example.exe  (the message box and cmd.exe go through stubs/user32 and stubs/cmd)
using System;
using System.IO;
using NorroVik.Extensions;
using NorroVik.Extensions.Colors;
using NorroVik.Extensions.String;
using NorroVik.Extensions.WinAPI;
using NorroVik.Math;
using NorroVik.Options;
using Color = UnityEngine.Color;

/// <summary>
/// Each section below prints a heading and then one line for each call. A section works on values
/// it makes itself, so any section can be moved or removed without touching the others.
/// </summary>
static class Program
{
    static void Main()
    {
        Console.WriteLine("Strings");
        Console.WriteLine("  CapitalizeAll(\"the quick fox\") = \"" + "the quick fox".CapitalizeAll() + "\"");
        Console.WriteLine("  CorrectCapitalization(\"im late. i think so\", true) = \"" + StringTools.CorrectCapitalization("im late. i think so", true) + "\"");
        foreach (float s in new[] { 42f, 65f, 119.6f }) Console.WriteLine($"  SecondsToTime({s}) = {StringTools.SecondsToTime(s)}");
        Console.WriteLine("  FormatToMoney(1234.5) = " + StringTools.FormatToMoney(1234.5f));

        Console.WriteLine("Colours");
        // The alias at the top points the short name Color to UnityEngine.Color, so NorroVik's own
        // Color type has to be written with its full namespace here.
        var orange = NorroVik.Extensions.Colors.Color.FromHex("FF8000");
        Console.WriteLine($"  FromHex(\"FF8000\") = {orange}, ToHex() = {orange.ToHex()}");
        Console.WriteLine($"  white.Mix(black) = {Color.white.Mix(Color.black)}");
        Console.WriteLine($"  ShiftHue(red, 120) = {ColorsExtended.ShiftHue(Color.red, 120)}");

        Console.WriteLine("MinMax");
        var range = new MinMax(1.7f, 4.6f);
        Console.WriteLine($"  MinMax(1.7, 4.6): intMin {range.intMin}, intMax {range.intMax}, roundedDifference {range.roundedDifference}, IntegerBetween {range.IntegerBetween()}");
        // Each of the two fields is read from a separate new MinMax built from the same two
        // arguments.
        Console.WriteLine($"  MinMax(5, 3) = ({new MinMax(5, 3).min}, {new MinMax(5, 3).max})");

        Console.WriteLine("ValtetoPrefs");
        // A new GUID in "N" form (32 hex digits, no hyphens) makes a fresh folder for every run,
        // so a run never sees files left by an earlier one.
        string folder = Path.Combine(Path.GetTempPath(), "norrovik-example-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // ValtetoPrefs.path is static, and it is set before any of the calls below.
        ValtetoPrefs.path = folder;
        ValtetoPrefs.SetValue("settings", "audio.volume", 0.75f);
        ValtetoPrefs.SetValue("settings", "player", "Ann");
        // The next lines read the file straight from disk, so the values are flushed first.
        ValtetoPrefs.Flush("settings");
        string file = ValtetoPrefs.GetFilePath("settings", false);
        // The file is printed on one line. A newline becomes a space and each double space is
        // dropped, so "a", a newline, then "  b" turns into "a   b" and then into "a b".
        Console.WriteLine($"  {Path.GetFileName(file)}: {File.ReadAllText(file).Replace(Environment.NewLine, " ").Replace("  ", "")}");
        Console.WriteLine($"  GetValue(\"audio.volume\") = {ValtetoPrefs.GetValue("settings", "audio.volume", 1f)}");
        // The delete is recursive, so the file written above goes with the folder.
        Directory.Delete(folder, true);

        Console.WriteLine("user32 MessageBox (Yes/No, default button 2)");
        var answer = User32.MessageBox("Save before quitting?", "Example", User32.MessageBoxButtons.YesNo,
            User32.MessageBoxIcon.Question, User32.MessageBoxDefaultButton.Button2);
        Console.WriteLine("  answer = " + answer);

        Console.WriteLine("ExecuteOSCommand through cmd.exe");
        // BaseDirectory is example/bin/Debug/net48/. The four ".." steps climb through net48,
        // Debug, bin and example to the folder above example, and then go into stubs/cmd.
        string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "cmd"));
        // PATH is searched in order, so a cmd in the stubs folder is found before any later entry.
        // The change affects only this process and the processes it starts.
        Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        string outFile = Path.Combine(Path.GetTempPath(), "norrovik-example-" + Guid.NewGuid().ToString("N") + ".txt");
        // The shell itself handles the ">" redirect and writes the file.
        Extensions.ExecuteOSCommand("echo hello from cmd > " + outFile);
        // This polls up to 100 times at 50 ms, about 5 seconds. It stops once the file exists and
        // ends in a newline, which means echo has finished writing. The loop does not assume the
        // call waited for the command.
        for (int i = 0; i < 100 && !(File.Exists(outFile) && File.ReadAllText(outFile).EndsWith("\n")); i++) System.Threading.Thread.Sleep(50);
        // If the wait timed out with no file, this prints "(nothing)". Trim drops the trailing
        // newline.
        Console.WriteLine("  the file it wrote holds: " + (File.Exists(outFile) ? File.ReadAllText(outFile).Trim() : "(nothing)"));
        File.Delete(outFile);
    }
}
