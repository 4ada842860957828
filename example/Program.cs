// The host's part: starts at the intro scene, then reads typed lines from standard input.
//   KEY        press a key (a UnityEngine.KeyCode name) for one frame; KEY+KEY presses keys together
//   hold KEY N hold a key (or KEY+KEY) for N frames
//   wait N     run N frames
//   show       print the active objects: texts, fill amounts, colours, positions, sounds
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // UTF8Encoding(false) writes no byte-order mark, so the first bytes on standard output are
        // the first printed characters.
        Console.OutputEncoding = new UTF8Encoding(false);
        // Both the default for new threads and the current thread use the invariant culture, so
        // int.Parse and the "0.##" formats in Show always use '.' as the decimal point.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Scenes are registered before the first load, which asks for the intro scene by name.
        Scenes.Register();
        Host.LoadScene(Scenes.Intro);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of
            // spaces, so "  hold  Space  30" gives ["hold", "Space", "30"].
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with '#' are skipped without running a
            // frame.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            switch (words[0])
            {
                case "wait":
                    // A missing or non-numeric count throws here, and the exception is not caught,
                    // so it ends Main.
                    Run(int.Parse(words[1]));
                    break;
                case "hold":
                    // The key is registered for the same count that is then run, so "hold Space
                    // 30" keeps Space down for 30 frames and runs 30.
                    int frames = int.Parse(words[2]);
                    Press(words[1], frames);
                    Run(frames);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    // Any other first word is read as a key name: it is pressed for one frame and
                    // one frame runs. Any words after it are ignored.
                    Press(words[0], 1);
                    Run(1);
                    break;
            }
        }
    }

    static void Press(string keys, int frames)
    {
        // "LeftShift+A" gives two keys, each held for the same number of frames. Matching ignores
        // case, so "space" works; an unknown name throws.
        foreach (string key in keys.Split('+'))
            Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), key, true), frames);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.RunFrame();
    }

    /// <summary>
    /// The name is built from the root down, giving for example "UISystem/Setting/SettingWindow".
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    /// <summary>Colours other than plain white.</summary>
    static string Tint(Color c) { return c == Color.white ? "" : " color=" + c; }

    static void Show()
    {
        Console.WriteLine($"== scene {Host.ActiveScene} frame {Time.frameCount} timeScale {Time.timeScale} screen {Screen.width}x{Screen.height} {(Screen.fullScreen ? "fullscreen" : "windowed")}");
        // ToList copies the active objects before any line is printed.
        foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy).ToList())
        {
            var line = new StringBuilder(Path(go.transform));
            Vector3 p = go.transform.position;
            line.Append($" pos=({p.x:0.##},{p.y:0.##})");
            // Rotation is printed only when it is not zero, and scale only when it is not (1,1,1).
            if (go.transform.localEulerAngles.z != 0) line.Append($" rot={go.transform.localEulerAngles.z:0.##}");
            Vector3 s = go.transform.localScale;
            if (s != Vector3.one) line.Append($" scale=({s.x:0.##},{s.y:0.##})");
            foreach (Component c in go.GetComponents<Component>())
            {
                // Each component prints only under the first case that matches. A disabled Text or
                // Image still shows its text or fill and never ":off". A disabled SpriteRenderer
                // matches no case and prints nothing, because it is not a MonoBehaviour.
                switch (c)
                {
                    case Text text: line.Append($" text=\"{text.text}\"{Tint(text.color)}"); break;
                    case Image image: line.Append($" fill={image.fillAmount:0.###}{Tint(image.color)}"); break;
                    case SpriteRenderer sr when sr.enabled: line.Append($" sprite={sr.sprite?.name}{Tint(sr.color)}{(sr.flipX ? " flipX" : "")}{(sr.flipY ? " flipY" : "")}"); break;
                    case UnityEngine.Tilemaps.Tilemap map: line.Append($" tint={map.color}"); break;
                    // The clip name appears only while the source is playing; the volume is always
                    // printed.
                    case AudioSource source: line.Append($"{(source.isPlaying ? " plays=" + source.clip.name : "")} volume={source.volume:0.##}"); break;
                    case Rigidbody2D body: line.Append($" velocity=({body.velocity.x:0.##},{body.velocity.y:0.##})"); break;
                    case MonoBehaviour mb when !mb.enabled: line.Append($" {mb.GetType().Name}:off"); break;
                }
            }
            Console.WriteLine(line);
        }
    }
}
