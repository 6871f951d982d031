// The start: loads scene 0 and reads the commands of README.md from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Main always returns 0, whether standard input ends or the driver stops; an unparsable number
    /// in a flag or a command throws out of Main instead.
    /// </summary>
    public static int Main(string[] args)
    {
        // The game's requests go through http_proxy and https_proxy to the server stand-in; without one
        // they go to a closed port on this machine, as a phone offline: no request leaves the machine.
        foreach (string proxy in new[] { "http_proxy", "https_proxy" })
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(proxy))) Environment.SetEnvironmentVariable(proxy, "http://127.0.0.1:9");
        string prefs = "PlayerPrefs.json";
        // Flags come in name-value pairs: an unknown name is skipped together with its value, and
        // a final name with no value is ignored, so "--seed 5 --time" sets only the seed.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            // --time maps "day" to 0, "night" to 1 and any other word to -1, which are the codes
            // Scenes.ForceTime documents; --platform must name a RuntimePlatform member exactly.
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            else if (args[i] == "--time") Scenes.ForceTime = args[i + 1] == "day" ? 0 : args[i + 1] == "night" ? 1 : -1;
            else if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
        }
        var d = new Driver(prefs);
        string line;
        while (d.Running && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            // rest keeps the spaces inside it, so "press Buy now" hands "Buy now" to Press as one
            // name.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            // Numbers always parse with the invariant culture, so "0.5" reads the same on every
            // machine; an absent word yields def.
            float F(int i, float def) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : def;
            // Each command is echoed before it runs, so its output follows its own "> " line.
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "wait": d.Wait(F(1, 1), F(2, Driver.Step)); break;
                case "tap":
                    // Only two words after "tap" with a numeric first one count as coordinates;
                    // "tap 3 Door" and "tap Door" both look up an object by the whole rest.
                    if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) d.Tap(x, F(2, 0));
                    else if (!d.TapObject(rest)) Console.WriteLine("no object " + rest);
                    break;
                case "press": if (!d.Press(rest)) Console.WriteLine("no button " + rest); break;
                case "type": d.Type(rest); break;
                case "swipe": d.Swipe(F(1, 0), F(2, 0), F(3, 0), F(4, 0), F(5, 0.3f)); break;
                case "hold": d.Hold(F(1, 1)); break;
                case "back": d.Back(); break;
                case "pause": d.Pause(true); break;
                case "resume": d.Pause(false); break;
                // away requires its number in w[1]; the game is quit and its notifications are
                // printed before the time jump.
                case "away": d.Quit(); Console.Write(d.Notifications()); d.Away(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "screen": Console.Write(d.Screen()); break;
                case "quit": d.Quit(); Console.Write(d.Notifications()); break;
                default: Console.WriteLine("unknown command " + w[0]); break;
            }
        }
        d.Quit();
        return 0;
    }
}
