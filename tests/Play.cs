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
        // The game's requests go to the server stand-in on this machine.
        var server = GameServer.Start(new[] { "0" });
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port);
    }

    public Play() : base(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json")) { }

    public static Cont C => Cont.use;
    public static GameData Data => Cont.use.data;
    public string Text => Screen();

    /// <summary>A new game: name typed, pages read, the difficulty chosen.</summary>
    public static Play NewLife(string name = "Ann", string level = "Normal")
    {
        var p = new Play();
        p.Wait(2);
        p.Type(name);
        p.Press("Next"); p.Press("Next"); p.Press("Next");
        p.Press(level);
        p.Wait(0.5f);
        return p;
    }

    public void Must(string button) => Assert.True(Press(button), "no button " + button + " on:\n" + Text);
}
