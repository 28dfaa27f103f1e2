// The host's part of the game (Unity's player is not rebuilt): registers the scenes, runs the frames
// of the stand-in engine and takes a player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Debug.Logged += line => { if (line.StartsWith("Exception: ") || line.StartsWith("Error: ")) Console.Error.WriteLine(line); };
        Host.RegisterScene("Title", 0, Scenes.Title);
        Host.RegisterScene("block", 1, Scenes.Block);
        Host.RegisterScene("clear", 2, Scenes.Clear);
        Host.RegisterScene("prescene", 3, Scenes.Prescene);
        Host.RegisterScene("Showcase", 4, Scenes.Showcase);
        Host.LoadNow(args.Length > 0 ? args[0] : "prescene");
        Host.Frame();
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Run(line.Trim()); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
        }
        if (!Host.QuitRequested) Host.Quit();
        return 0;
    }

    static void Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string arg = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "wait":
                for (int n = Mathf.RoundToInt(float.Parse(arg, CultureInfo.InvariantCulture) / Host.FrameTime); n > 0 && !Host.QuitRequested; n--) Host.Frame();
                break;
            case "sleep":
                System.Threading.Thread.Sleep((int)(float.Parse(arg, CultureInfo.InvariantCulture) * 1000));
                Host.Frame();
                break;
            case "key": Input.Set(arg, true); Host.Frame(); Input.Set(arg, false); break;
            case "hold": Input.Set(arg, true); break;
            case "release": Input.Set(arg, false); break;
            case "mouse":
                string[] xy = arg.Split(' ');
                Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                break;
            case "enter": case "exit": case "click": case "set":
                string path = w[0] == "set" ? arg.Substring(0, arg.LastIndexOf(' ')) : arg;
                GameObject target = Find(path);
                if (target == null) { Console.WriteLine("no such object: " + path); return; }
                if (Blocked(target)) { Console.WriteLine("blocked: " + path); Host.Frame(); return; }
                if (w[0] == "enter") PointerInput.Enter(target);
                else if (w[0] == "exit") PointerInput.Exit(target);
                else if (w[0] == "click") { if (!PointerInput.Click(target)) Console.WriteLine("nothing to click: " + path); }
                else PointerInput.Set(target, arg.Substring(arg.LastIndexOf(' ') + 1));
                Host.Frame();
                break;
            case "show":
                GameObject root = arg == "" ? null : Find(arg);
                if (arg != "" && root == null) { Console.WriteLine("no such object: " + arg); return; }
                Console.WriteLine("[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "] time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture)
                    + (Cursor.visible ? " cursor" : " no-cursor") + (Screen.fullScreen ? " fullscreen " : " window ") + Screen.width + "x" + Screen.height);
                if (root != null) Console.WriteLine("at " + root.transform.position + " rotation " + root.transform.eulerAngles + " scale " + root.transform.lossyScale);
                foreach (GameObject g in root != null ? new[] { root } : Host.Roots()) Show(g.transform, 0);
                break;
            case "quit": Host.Quit(); break;
            default: Console.WriteLine("? unknown command: " + w[0]); break;
        }
    }

    /// <summary>An object by its name or its '/'-separated path from a root, active ones first;
    /// "PATH#N" picks the N-th (from 0) of several objects with that name or path.</summary>
    static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), nth = 0;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        var all = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.scene.buildIndex != -2);
        Func<GameObject, bool> match = path.Contains("/") ? (Func<GameObject, bool>)(g => PathOf(g) == path.Trim('/') || PathOf(g).EndsWith("/" + path.Trim('/'))) : g => g.name == path;
        return all.Where(match).OrderBy(g => g.activeInHierarchy ? 0 : 1).Skip(nth).FirstOrDefault();
    }
    static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>An enabled canvas with a higher sorting order, open above the target's own, takes the pointer.</summary>
    static bool Blocked(GameObject target)
    {
        Canvas own = target.GetComponentInParent<Canvas>();
        int order = own != null ? own.sortingOrder : 0;
        return UnityEngine.Object.FindObjectsOfType<Canvas>().Any(c => c != own && c.isActiveAndEnabled && c.sortingOrder > order);
    }

    static void Show(Transform t, int depth)
    {
        GameObject g = t.gameObject;
        if (!g.activeSelf) return;
        var sb = new StringBuilder(new string(' ', depth * 2) + g.name);
        foreach (Component c in g.GetComponents<Component>())
            switch (c)
            {
                case Canvas cv: if (!cv.enabled) sb.Append(" [canvas disabled]"); break;
                case Text tx: if (tx.enabled) sb.Append(" \"" + tx.text.Replace("\n", "\\n") + "\""); break;
                case TMP_Text tm: if (tm.enabled) sb.Append(" \"" + tm.text.Replace("\n", "\\n") + "\""); break;
                case Image im: if (im.enabled) sb.Append(" image(" + (im.sprite != null ? im.sprite.name : "none") + ", " + im.color + ")"); break;
                case RawImage ri: if (ri.enabled) sb.Append(" raw(" + (ri.texture != null ? ri.texture.name : "none") + ", " + ri.color + ")"); break;
                case Slider sl: sb.Append(" slider=" + sl.value.ToString("0.##", CultureInfo.InvariantCulture) + (sl.interactable ? "" : " (off)")); break;
                case Scrollbar sc: sb.Append(" scroll=" + sc.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Toggle tg: sb.Append(" toggle=" + (tg.isOn ? "on" : "off")); break;
                case Button bt: if (!bt.interactable) sb.Append(" (not interactable)"); break;
                case Dropdown dd: sb.Append(" dropdown=" + dd.value + (dd.options.Count > dd.value ? " \"" + dd.options[dd.value].text + "\"" : "")); break;
                case TMP_Dropdown td: sb.Append(" dropdown=" + td.value + (td.options.Count > td.value ? " \"" + td.options[td.value].text + "\"" : "")); break;
                case AudioSource au: foreach (string clip in au.playingClipNames) sb.Append(" ♪" + clip); break;
                case Renderer r: if (r.sharedMaterials.Length > 0 && r.enabled && r.sharedMaterials[0] != null) sb.Append(" material(" + r.sharedMaterials[0].name + ", " + r.sharedMaterials[0].color + ")"); break;
            }
        if (depth == 0 && g.scene.name == "DontDestroyOnLoad") sb.Append(" [DontDestroyOnLoad]");
        Console.WriteLine(sb.ToString());
        foreach (Transform child in t.children()) Show(child, depth + 1);
    }

    static Transform[] children(this Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
}
