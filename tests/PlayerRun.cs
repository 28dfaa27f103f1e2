using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Runs the built player in a fresh working folder holding a copy of Assets/ and
/// YOUR_RESOURCES/, feeds it a user's commands and keeps what it printed and wrote.</summary>
public sealed class PlayerRun : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "bb-" + Guid.NewGuid().ToString("N"));

    public PlayerRun()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "BreakingBlocks.slnx"))) root = Path.GetDirectoryName(root);
        Copy(Path.Combine(root, "Assets"), Path.Combine(Dir, "Assets"));
        Copy(Path.Combine(root, "YOUR_RESOURCES"), Path.Combine(Dir, "YOUR_RESOURCES"));
        File.Delete(Path.Combine(Dir, "Assets", "StreamingAssets", "LicenceAccept.txt"));
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>Starts the player (in <paramref name="scene"/> if given), types the commands, returns its output.</summary>
    public string Play(string commands, string scene = null)
    {
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe") + "\"" + (scene != null ? " " + scene : ""))
        {
            WorkingDirectory = Dir,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(info))
        {
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("\r", ""));
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(180000)) { p.Kill(); throw new TimeoutException(output); }
            Errors = error.Result;
            return output;
        }
    }

    /// <summary>What the player printed on standard error during the last Play: the exceptions the scripts threw and the errors logged.</summary>
    public string Errors { get; private set; } = "";
    public string Log => File.Exists(PathOf("Player.log")) ? File.ReadAllText(PathOf("Player.log")) : "";
    public string PathOf(string relative) => Path.Combine(Dir, relative);
    public string Read(string relative) => File.ReadAllText(PathOf(relative));

    /// <summary>The licence prompt answered as a user does; from the Title into a game: that, Start, Condition.</summary>
    public const string Accept = "wait 1\nclick Yes\n", NewGame = Accept + "click Start\nclick Condition\n";

    /// <summary>What each `show` printed, in order, each from its header on.</summary>
    public static string[] Shows(string shown) => Regex.Split(shown, @"(?m)^(?=\[\w+\] time )").Skip(1).ToArray();

    /// <summary>The output cut before each line that starts with "[" (a show's header, which loses its "["): piece i.</summary>
    public static string Part(string shown, int i) => shown.Split(new[] { "\n[" }, StringSplitOptions.None)[i];

    /// <summary>The first position ("at (x, y, z)") in a show.</summary>
    public static float[] At(string show) => Regex.Match(show, @"at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)").Groups.Cast<Group>().Skip(1)
        .Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();

    public static void Has(string show, params string[] texts) { foreach (string t in texts) Assert.Contains(t, show); }
    public static void Lacks(string show, params string[] texts) { foreach (string t in texts) Assert.DoesNotContain(t, show); }

    public void Dispose()
    {
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
