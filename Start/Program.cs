// The host's part of the engine: starts scene 0, runs frames at 1/60 s and takes typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// One frame is 1/60 s, so 60 frames make one second of game time; the wait command and Visible
    /// convert through it.
    /// </summary>
    public const float Step = 1f / 60;

    /// <summary>Points every APIBridge URL at the promo server named by the PROMO_URL setting.</summary>
    public static void Start()
    {
        var promo = Environment.GetEnvironmentVariable("PROMO_URL");
        foreach (var f in typeof(APIBridge).GetFields())
        {
            var url = (string)f.GetValue(null);
            var path = url.Substring(url.IndexOf('/', "http://".Length));
            // Without PROMO_URL, the path is joined to the loopback address on port 9 with exactly
            // one slash between them. With it, the promo base loses its trailing slashes and the
            // path, which keeps its leading slash, is appended.
            f.SetValue(null, string.IsNullOrEmpty(promo) ? "http://127.0.0.1:9/" + path.TrimStart('/') : promo.TrimEnd('/') + path);
        }
        // The builder is set before the first LoadScene so that scene 0 is made by
        // SceneBuilder.Build. One frame then runs so the new objects have started before the first
        // command arrives.
        Engine.SceneBuilder = SceneBuilder.Build;
        Engine.LoadScene(0);
        Frames(1);
    }

    public static void Frames(int n)
    {
        // Stops early once the game asks to quit, so a long wait never runs frames past a quit.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(Step);
    }

    public static GameObject Find(string path, bool visible = false)
    {
        // The first segment names a top-level object and the rest is a child path handed to
        // Transform.Find. So "A/B/C" looks for the child "B/C" under an object named "A".
        var parts = path.Split('/');
        // Objects with the first segment's name pass this filter even when they have a parent. The
        // loop tries each candidate until one holds the child path, since several objects may
        // share that name.
        foreach (var root in Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null || g.name == parts[0]))
        {
            if (root.name != parts[0]) continue;
            var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
            // With visible set, an object that exists but is inactive anywhere up its hierarchy
            // counts as not found.
            if (t != null && (!visible || t.gameObject.activeInHierarchy)) return t.gameObject;
        }
        return null;
    }

    public static void Click(string path)
    {
        // Waits for the path to become visible, then calls the button's onClick listeners
        // directly, with no pointer event. A missing object or a missing Button is only reported.
        var go = Visible(path);
        var button = go == null ? null : go.GetComponent<Button>();
        if (button == null) { Debug.Report("host", "no button " + path); return; }
        button.onClick.Invoke();
    }

    public static string State()
    {
        var lines = new List<string>();
        var ui = UI.Instance;
        lines.Add("page: " + (ui != null && ui.currentActivePage != null ? ui.currentActivePage.name : "-"));
        var texts = Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + "=" + t.text);
        lines.Add("texts: " + string.Join(" | ", texts));
        lines.Add("score: " + ScoreManager.score + "  best: " + PlayerPrefs.GetInt(CONSTANT.BEST_SCORE_KEY) + "  rubies: " + StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        var pm = PurchaseManager.Instance;
        if (pm != null)
            lines.Add("owned: " + string.Join(",", pm.itemPrefabs.Where(p => StoreManager.IsPurchased(p.name)).Select(p => p.name)) + "  selected: " + PlayerPrefs.GetString("last_player_saved_"));
        var pc = Controllers.self != null ? Controllers.self.playerController : null;
        if (pc != null)
        {
            // Casts one unit down from the front ray point against platforms only. When nothing is
            // hit, hit.collider is null and the next lane prints as "-".
            Physics.Raycast(pc.playerView.rayPos1.position, Vector3.down, out var hit, 1f, pc.platformMask);
            var info = hit.collider != null ? hit.collider.GetComponent<PlatformInfo>() : null;
            lines.Add("player: " + pc.playerView.rb.position + "  next lane: " + (info != null ? info.nextPlatformPosition.ToString() : "-"));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Command(string line)
    {
        // Runs of spaces separate the tokens: the first is the command and the rest are its
        // arguments.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        var centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        switch (a[0])
        {
            case "tap": Press(centre); break;
            case "press": Press(new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0)); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Frames(1); break;
            // Seconds are rounded to whole frames, so wait 0.5 gives 0.5 / (1/60) = 30 frames.
            case "wait": Frames((int)Math.Round(float.Parse(a[1]) / Step)); break;
            case "click": Click(a[1]); Frames(1); break;
            case "drag": Drag(a[1], float.Parse(a[2])); break;
            case "push":
                // The dictionary's single pair is the payload of the opened notification; the
                // third token is optional and defaults to an empty string.
                if (!OneSignal.Open(new Dictionary<string, object> { { a[1], a.Length > 2 ? a[2] : "" } })) Debug.Report("host", "push not registered");
                Frames(1);
                break;
            case "grant": NativeActivityMessage("_OnPermissionGranted"); break;
            case "deny": NativeActivityMessage("_OnPermissionDeniedOnce"); break;
            case "state": Console.WriteLine(State()); break;
            case "quit": return false;
            default: Debug.Report("host", "unknown command " + a[0]); break;
        }
        // Returning false here also ends the read loop in Main when the game itself has requested
        // a quit.
        return !Engine.QuitRequested;
    }

    static void NativeActivityMessage(string method)
    {
        // Delivers a permission answer, as if the platform had replied, to the object named
        // NativeActivity that SceneBuilder creates.
        GameObject.Find("NativeActivity").SendMessage(method, "android.permission.WRITE_EXTERNAL_STORAGE", SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }

    /// <summary>What a user can see at this path, waiting up to a second for a page to show it.</summary>
    static GameObject Visible(string path)
    {
        var go = Find(path, true);
        // Runs up to 60 extra frames, one second at Step, until the path shows; the result is
        // still null if it never does.
        for (int i = 0; go == null && i < 60; i++) { Frames(1); go = Find(path, true); }
        return go;
    }

    static void Press(Vector3 at)
    {
        // Down and up fall on separate frames, so the game sees the press in one frame and the
        // release in the next.
        Input.PressMouse(at);
        Frames(1);
        Input.ReleaseMouse(at);
        Frames(1);
    }

    static void Drag(string path, float dx)
    {
        var go = Visible(path);
        if (go == null) { Debug.Report("host", "nothing at " + path); return; }
        // Every handler receives the same event data, whose delta is purely horizontal at dx.
        // Begin and drag run in one frame and end in the next, and Guard runs each call under the
        // label "drag".
        var data = new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0) };
        foreach (var h in go.GetComponents<IBeginDragHandler>()) Engine.Guard("drag", () => h.OnBeginDrag(data));
        foreach (var h in go.GetComponents<IDragHandler>()) Engine.Guard("drag", () => h.OnDrag(data));
        Frames(1);
        foreach (var h in go.GetComponents<IEndDragHandler>()) Engine.Guard("drag", () => h.OnEndDrag(data));
        Frames(1);
    }
}

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        // Commands run until standard input ends or Command returns false.
        while ((line = Console.ReadLine()) != null && Host.Command(line)) { }
    }
}
