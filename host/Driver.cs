// Unity's part at run time: starts the game at scene 0, runs frames and turns the user's input
// (touches, button presses, typing, the back key, the app going away) into engine input.
using System;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityStandIn;

public class Driver
{
    public const float Step = 1 / 30f;
    static bool registered;
    Vector2 last = new Vector2(540, 960);

    TimeCont markedClock;
    double markedAhead;

    public Driver(string prefs)
    {
        if (!registered) { Scenes.Register(); registered = true; }
        UnityEngine.SceneManagement.SceneManager.BeforeLoad = Realign;
        PlayerPrefs.Path = prefs;
        Launch();
    }

    /// <summary>
    /// Game time runs faster than the machine's clock: before a scene loads, the saved date is moved
    /// back by how far the game's clock (TimeCont, at most a second a frame) ran ahead of it since the
    /// last move, as if the game time had really passed.
    /// </summary>
    void Realign() => ShiftDate(-(Ahead() - (TimeCont.use == markedClock ? markedAhead : 0)));

    /// <summary>How far the game's clock, set from the machine's when its scene loaded, is ahead of it.</summary>
    static double Ahead() => TimeCont.use != null ? (TimeCont.use.time - DateTime.Now).TotalSeconds : 0;

    void ShiftDate(double seconds)
    {
        markedClock = TimeCont.use; markedAhead = Ahead();
        string[] d = PlayerPrefs.GetString("date").Split(';');
        if (d.Length < 5) return;
        int[] n = d.Take(5).Select(int.Parse).ToArray();
        DateTime date = new DateTime(n[0], 1, 1, n[2], n[3], n[4]).AddDays(n[1] - 1).AddSeconds(seconds);
        PlayerPrefs.SetString("date", date.Year + ";" + date.DayOfYear + ";" + date.Hour + ";" + date.Minute + ";" + date.Second + ";");
    }

    /// <summary>Starts the app: scene 0, as a fresh process would.</summary>
    public void Launch()
    {
        Engine.Reset();
        markedClock = null; markedAhead = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame(0);
        // Scene "Loading" hands over to "Main" by itself; run until Main has started.
        for (int i = 0; i < 90 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Main"; i++) Engine.Frame(Step);
        Engine.Frame(Step);
    }

    public bool Running => !Engine.QuitRequested;

    public void Wait(float seconds, float step = Step)
    {
        for (float t = 0; t < seconds - 1e-4f && Running; t += step) Engine.Frame(Math.Min(step, seconds - t));
    }

    static Vector2 ToScreen(Vector2 gui) => new Vector2(gui.x, UnityEngine.Screen.height - gui.y);

    /// <summary>A touch at a GUI point (top-left origin): down for a frame, then up, where the interface also takes it.</summary>
    public void Tap(float x, float y)
    {
        last = new Vector2(x, y);
        Input.SetTouch(true, ToScreen(last));
        Engine.Frame(Step);
        Input.SetTouch(false, ToScreen(last));
        GUI.Tap(last);
        Engine.Frame(Step);
    }

    /// <summary>Touches a scene object by name at its screen point.</summary>
    public bool TapObject(string name)
    {
        GameObject g = Engine.Objects.FirstOrDefault(o => o.name == name);
        Camera cam = Camera.main;
        if (g == null || cam == null) return false;
        // Aim at a part of the object that nothing in front of it hides, as a user would.
        var box = g.GetComponent<BoxCollider>();
        Vector3 half = box != null ? Vector3.Scale(g.transform.lossyScale, box.size) * 0.4f : Vector3.zero;
        Vector3 centre = box != null ? g.transform.TransformPoint(box.center) : g.transform.position;
        Vector3 s = cam.WorldToScreenPoint(centre);
        foreach (var k in new[] { (0, 0), (1, 1), (-1, 1), (1, -1), (-1, -1), (0, 1), (0, -1), (1, 0), (-1, 0) })
        {
            Vector3 p = cam.WorldToScreenPoint(centre + new Vector3(half.x * k.Item1, half.y * k.Item2, 0));
            if (Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider.gameObject == g) { s = p; break; }
        }
        Tap(s.x, UnityEngine.Screen.height - s.y);
        return true;
    }

    /// <summary>A button's text, or the name of its image (drawn on it, or drawn over its rect).</summary>
    static string Label(GUI.Draw b) => b.text != "" ? b.text : b.texture ?? GUI.Drawn.FirstOrDefault(d => d.kind == "texture" && d.rect.x == b.rect.x && d.rect.y == b.rect.y)?.texture ?? "";

    /// <summary>Touches the button drawn with this text (or image name), or "#N" for button N of the screen listing.</summary>
    public bool Press(string what)
    {
        // A window slides in before its buttons are drawn, and panels slide aside: wait up to a
        // second for the button to show with a point that no button drawn before it covers.
        Vector2? at = null;
        for (int i = 0; i < 30 && Running; i++)
        {
            Vector2? seen = Free(Find(what));
            Engine.Frame(Step);
            // Tap a point that the button still covers in the next frame.
            GUI.Draw b = Find(what);
            if (seen != null && b != null && b.rect.Contains(seen.Value) && Free(b) != null) { at = seen; break; }
        }
        if (at == null) return false;
        GUI.Tap(at.Value);
        Engine.Frame(Step);
        Engine.Frame(Step);
        return true;
    }

    static Vector2? Free(GUI.Draw b)
    {
        if (b == null) return null;
        var before = GUI.Drawn.TakeWhile(d => d != b).Where(d => d.kind == "button").ToList();
        for (int i = 0; i < 25; i++)
        {
            var p = new Vector2(b.rect.x + b.rect.width * (0.5f + (i % 5 - 2) * 0.2f), b.rect.y + b.rect.height * (0.5f + (i / 5 - 2) * 0.2f));
            if (!before.Any(d => d.rect.Contains(p))) return p;
        }
        return null;
    }

    static GUI.Draw Find(string what)
    {
        var buttons = GUI.Drawn.Where(d => d.kind == "button").ToList();
        GUI.Draw b = what.StartsWith("#") && int.TryParse(what.Substring(1), out int n) ? buttons.ElementAtOrDefault(n - 1)
            : buttons.FirstOrDefault(d => Label(d) == what) ?? buttons.FirstOrDefault(d => what.Length > 0 && Label(d).StartsWith(what));
        return b;
    }

    /// <summary>Types into the text field on screen, or "#N TEXT" into field N when there are several.</summary>
    public void Type(string text)
    {
        int field = 0;
        if (text.StartsWith("#") && text.IndexOf(' ') > 1 && int.TryParse(text.Substring(1, text.IndexOf(' ') - 1), out int n)) { field = n - 1; text = text.Substring(text.IndexOf(' ') + 1); }
        GUI.Type(text, field);
        Engine.Frame(Step);
        Engine.Frame(Step);
    }

    /// <summary>Drags from one GUI point to another over the given seconds, then lifts.</summary>
    public void Swipe(float x1, float y1, float x2, float y2, float seconds = 0.3f)
    {
        int frames = Math.Max(2, (int)(seconds / Step));
        for (int i = 0; i <= frames; i++)
        {
            last = new Vector2(x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
            Input.SetTouch(true, ToScreen(last));
            Engine.Frame(Step);
        }
        Input.SetTouch(false, ToScreen(last));
        Engine.Frame(Step);
    }

    /// <summary>Keeps the touch down at the last point for the given seconds, then lifts.</summary>
    public void Hold(float seconds)
    {
        Input.SetTouch(true, ToScreen(last));
        Wait(seconds);
        Input.SetTouch(false, ToScreen(last));
        Engine.Frame(Step);
    }

    public void Back()
    {
        Input.PressBack();
        Engine.Frame(Step);
    }

    public void Pause(bool paused)
    {
        Engine.Broadcast("OnApplicationPause", paused);
        Engine.Frame(Step);
    }

    /// <summary>Quits (the game saves), moves the saved date back by the seconds away, and starts again.</summary>
    public void Away(double seconds)
    {
        Quit();
        ShiftDate(-seconds);
        Launch();
    }

    public void Quit()
    {
        if (!Running) return;
        Engine.QuitApplication();
        Realign();
    }

    /// <summary>What the last frame drew, buttons numbered, and the scheduled notifications.</summary>
    public string Screen()
    {
        var sb = new System.Text.StringBuilder();
        int n = 0;
        foreach (GUI.Draw d in GUI.Drawn)
        {
            if (d.kind == "texture" || d.kind == "label" && d.text == "") continue;
            string text = d.text.Replace("\n", " | ");
            if (d.kind == "button") sb.AppendLine("#" + ++n + " [" + Label(d).Replace("\n", " | ") + "]");
            else if (d.kind == "bar") sb.AppendLine("  bar " + d.texture + " " + ((1 - d.texCoords.x) * 100).ToString("F0", CultureInfo.InvariantCulture) + "%");
            else sb.AppendLine("  " + d.kind + ": " + text);
        }
        return sb.ToString() + Notifications();
    }

    /// <summary>The notifications the device has scheduled.</summary>
    public string Notifications() => string.Concat(NotificationManager.Scheduled.Select(p =>
        "  notification in " + p.delay.TotalSeconds.ToString("F0", CultureInfo.InvariantCulture) + " s: " + p.text + "\n"));
}
