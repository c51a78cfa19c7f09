/*
 * Plays the game from text commands. Start registers the scenes and starts Host at the Startup
 * scene. Each call to Execute splits one line on whitespace and dispatches on the first word. Most
 * commands then step Host one frame so the game reacts before the next line. The helpers find
 * objects by path, touch them through the camera, and print texts with their object paths. The
 * quit command stops Host, prints the notifications still scheduled, and makes Execute return
 * false.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game as a player would, one typed command at a time (see README.md), and prints what the
/// commands ask to see.
/// </summary>
public static class Player
{
    public static void Start()
    {
        Scenes.Register();
        Host.Start("Startup");
    }

    /// <summary>
    /// Joins the names from the root down to the object, for example Canvas/ProgressText.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static GameObject Find(string path)
    {
        GameObject go = Host.Find(path);
        // Prints a message and returns null; every caller checks for null before using the object.
        if (go == null) Console.WriteLine("no object at " + path);
        return go;
    }

    /// <summary>
    /// Touches at the object's screen point for one frame, then releases it, then calls OnClick on
    /// every active and enabled MapTouchEventMonitor, whichever object was touched.
    /// </summary>
    static void Touch(GameObject go)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        Host.Touch(p);
        Host.Frame();
        Host.Release();
        // ToArray takes a snapshot, so objects created or destroyed by OnClick do not disturb the
        // loop.
        foreach (var monitor in Host.AllObjects.Select(o => o.GetComponent<MapTouchEventMonitor>()).Where(m => m != null).ToArray())
        {
            if (monitor.isActiveAndEnabled) monitor.OnClick();
        }
        Host.Frame();
    }

    static bool Visible(Transform t)
    {
        Camera camera = Camera.main;
        // Without a main camera, every text counts as visible.
        if (camera == null) return true;
        // A canvas lies on the screen itself: its texts are placed from the canvas, whatever the camera does.
        Canvas canvas = t.GetComponentInParent<Canvas>();
        Vector3 p = camera.WorldToScreenPoint(canvas == null ? t.position : t.position - canvas.transform.position + camera.transform.position);
        // The edges of the screen count as inside it.
        return p.x >= 0 && p.x <= camera.pixelWidth && p.y >= 0 && p.y <= camera.pixelHeight;
    }

    static void PrintTexts(GameObject root, bool visibleOnly)
    {
        foreach (Text text in root.GetComponentsInChildren<Text>())
        {
            // Empty texts are never printed.
            if (text.text.Length > 0 && (!visibleOnly || Visible(text.transform))) Console.WriteLine(PathOf(text.transform) + ": " + text.text);
        }
    }

    /// <summary>Runs one command; false when the game has quit.</summary>
    public static bool Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty words
        // left by runs of spaces.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        GameObject go;
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same everywhere; with no argument,
                // float.Parse(null) throws.
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                // The frame is stepped whether or not the press worked.
                if ((go = Find(arg)) != null && !Host.Press(go)) Console.WriteLine("cannot press " + arg);
                Host.Frame();
                break;
            case "tap":
                if ((go = Find(arg)) != null) Touch(go);
                break;
            case "touch":
                // Numbers are read in pairs as x and y; an odd last number is dropped, so "touch
                // 10 20 30" touches only (10, 20).
                float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Host.Touch(Enumerable.Range(0, n.Length / 2).Select(i => new Vector2(n[2 * i], n[2 * i + 1])).ToArray());
                Host.Frame();
                break;
            case "release":
                Host.Release();
                Host.Frame();
                break;
            case "slide":
                // The value is the third word and must be present.
                if ((go = Find(arg)) != null) go.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                Host.Frame();
                break;
            case "text":
                if ((go = Find(arg)) != null) PrintTexts(go, false);
                break;
            case "screen":
                foreach (GameObject root in Host.Roots.Where(r => r.activeInHierarchy).ToArray()) PrintTexts(root, true);
                if (MenuController.Current) Console.WriteLine("menu: " + MenuController.Current.name);
                if (GameManager.Instance)
                    Console.WriteLine("cash: " + CashUtil.CashToString(GameManager.Instance.TotalCash) + ", diamonds: " + GameManager.Instance.TotalSuperCash);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                Host.Frame();
                break;
            case "pause":
                // Pausing steps no frame; resuming steps one so the game reacts at once.
                Host.Pause(true);
                break;
            case "resume":
                Host.Pause(false);
                Host.Frame();
                break;
            case "quit":
                Quit();
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    public static void Quit()
    {
        Host.Quit();
        // The scheduled notifications are printed after Host has quit.
        foreach (var n in NotificationManager.Scheduled) Console.WriteLine("notification at " + n.Due + ": " + n.Title + ": " + n.Message);
    }
}
