// Test helper: a fresh start of the game through the host's driver, with its own save file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : Driver
{
    static Play()
    {
        UnityEngine.Debug.echo = false;
        // The game's requests go to the server stand-in on this machine, which the game trusts.
        string cert = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid() + ".pem");
        var server = GameServer.Start(new[] { "0", "--cert", cert });
        Environment.SetEnvironmentVariable("SSL_CERT_FILE", cert);
        foreach (string proxy in new[] { "http_proxy", "https_proxy" })
            Environment.SetEnvironmentVariable(proxy, "http://127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port);
    }

    public Play(int time = 0, int seed = 2) : base(Prefs(time, seed)) { }

    static string Prefs(int time, int seed)
    {
        // Day by default, and a fixed seed.
        Scenes.ForceTime = time;
        UnityEngine.Random.InitState(seed);
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    }

    public static Cont C => Cont.use;
    public static GameData Data => Cont.use.data;
    /// <summary>The screen once a window that is sliding in has settled.</summary>
    public string Text { get { Wait(0.5f); return Screen(); } }

    /// <summary>A new game: name typed, pages read, the difficulty chosen.</summary>
    public static Play NewLife(string name = "Ann", string level = "Normal", int time = 0, int seed = 2)
    {
        var p = new Play(time, seed);
        p.Wait(2);
        p.Type(name);
        p.Press("Next"); p.Press("Next"); p.Press("Next");
        p.Press(level);
        p.Wait(1);
        return p;
    }

    /// <summary>The scene's events wait for ten minutes lived: comes back after them and waits for the day's event.</summary>
    public void FirstEvent()
    {
        Away(600);
        Wait(11);
    }

    /// <summary>Opens an object's menu and walks down its rows.</summary>
    public void Menu(string obj, params string[] rows)
    {
        Assert.True(TapObject(obj));
        Wait(2);
        foreach (string r in rows) Must(r);
        Wait(0.5f);
    }

    /// <summary>The shop's tab sequence opens the cheat list; runs one cheat and leaves the shop.</summary>
    public void Cheat(string cheat)
    {
        Menu("PC", "Leisure", "Shop");
        Wait(1);
        foreach (char k in "11211212122") Must(k == '1' ? "Purchased" : "Ordered");
        Must(cheat);
        LeaveShop();
    }

    public void LeaveShop()
    {
        Wait(1);
        for (int i = 0; i < 4 && Cont.use.shop; i++) { Must("Back"); Wait(1); }
    }

    public void Must(string button) => Assert.True(Press(button), "no button " + button + " on:\n" + Text);
}
