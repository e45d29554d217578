using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the built example as the README does, in a fresh process (the game keeps its state in
/// statics), with a prefs file of the test's own and a seed, and plays a command script.
/// </summary>
internal static class Launch
{
    /// <summary>Screen 0 is the launch; screen n what the n-th command printed.</summary>
    public static (string[] Screens, string Prefs) Run(string script, string prefs = "FirstStart=1", int seed = 1)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs);
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--prefs", file, "--seed", seed.ToString() })
        {
            start.ArgumentList.Add(arg);
        }
        using var process = Process.Start(start);
        process.StandardInput.Write(script);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        string saved = File.ReadAllText(file);
        File.Delete(file);
        return (output.Split("\n> "), saved);
    }

    public static string Line(string screen, string start) => screen.Split('\n').Last(l => l.StartsWith(start));

    public static int[] ObstacleHeights(string screen, string lane = @"\w+")
    {
        return Regex.Matches(screen, "obstacle " + lane + @" y (-?\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    /// <summary>Single frames, so that the frame of a crash can be seen.</summary>
    public static string Frames(int count) => string.Concat(Enumerable.Repeat("wait 0.0167\n", count));
}
