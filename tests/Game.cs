using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// Tests run one at a time, so that Mono's test host runs one game process at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example program in a fresh process with a key script and a fresh save folder.</summary>
public sealed class Game
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    public string Output { get; private set; }

    /// <summary>Title keys that reach the initial menu: the intro's 180 frames, then the notice.</summary>
    public const string ToMenu = "wait 181\nSpace\n";

    /// <summary>From the menu: a new slot 1 with the Standard formula, then the SelectServer scene.</summary>
    public const string NewSlot = ToMenu + "Space\nSpace\nSpace\nDownArrow\nSpace\nwait 30\n";

    /// <summary>From a new slot: into server 하123, standing at the start as Skyblue.</summary>
    public const string Enter = NewSlot + "Space\nwait 45\n";

    /// <summary>From a new slot: Skyblue takes pieces 1 and 2, passes the save point and records, which opens 하135.</summary>
    public const string Recorded = Enter + "hold RightArrow 230\nwait 30\nSpace\nSpace\nwait 2\n";

    /// <summary>After Recorded: the map through the record point's window, then into 하135.</summary>
    public const string Into135 = Recorded + "Space\nRightArrow\nSpace\nwait 60\nRightArrow\nSpace\nwait 60\n";

    /// <summary>At the start's picker: choose character n (Player.CharacterType order).</summary>
    public static string Pick(int n) { return "Space\n" + string.Concat(Enumerable.Repeat("RightArrow\n", n)) + "Space\nwait 2\n"; }

    public Game Play(string script)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.exe");
        var start = new ProcessStartInfo("mono", "\"" + exe + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.EnvironmentVariables["PERSISTENT_DATA_PATH"] = DataPath;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process process = Process.Start(start))
        {
            var error = process.StandardError.ReadToEndAsync();
            var stdin = new StreamWriter(process.StandardInput.BaseStream, new UTF8Encoding(false));
            stdin.Write(script.Replace("\r", ""));
            stdin.Close();
            Output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, error.Result);
        }
        Assert.DoesNotContain("Exception", Output);
        return this;
    }

    /// <summary>The blocks printed by each `show`, in order.</summary>
    public string[] Shows { get { return Output.Split(new[] { "== scene " }, StringSplitOptions.None).Skip(1).ToArray(); } }

    public string LastShow { get { return Shows.Last(); } }

    /// <summary>The position printed on a `show` line.</summary>
    public static (float x, float y) Pos(string line)
    {
        int start = line.IndexOf(" pos=(") + 6, end = line.IndexOf(')', start);
        string[] parts = line.Substring(start, end - start).Split(',');
        return (float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>The player's line of a `show` block.</summary>
    public static string Player(string show) { return Line(show, "Player"); }

    /// <summary>The line of a `show` block for the object at this path (null when it is not active).</summary>
    public static string Line(string show, string path)
    {
        return Lines(show, path).FirstOrDefault();
    }

    public static string[] Lines(string show, string path)
    {
        return show.Split('\n').Where(l => l.StartsWith(path + " pos=")).ToArray();
    }
}
