/*
 * Checks settings, statistics and camera behaviour; with ServerTests it also covers the cloud
 * save, error reports and weather taken from the game server. Server-side state is set up through
 * GameServer and PlayerPrefs. The weather test undoes its configuration in a finally block so
 * later tests start without it.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
    static void Settings(Play p, params string[] path)
    {
        p.Must("Menu"); p.Must("Settings");
        foreach (string b in path) p.Must(b);
    }

    [Fact]
    public void GraphicsCyclesItsLevelAndKeepsItAcrossARestart()
    {
        var p = Play.NewLife();
        Settings(p, "Screen");
        Assert.Contains("Graphics: Medium", p.Text);
        // Tapping the button cycles the level: Medium goes to High here, and High goes to Low
        // after the relaunch.
        p.Must("Graphics: Medium");
        Assert.Contains("Graphics: High", p.Text);
        Assert.Equal(2, Play.C.GetGraphicsLevel());
        Assert.True(Play.C.highLevelGraphics[0].activeSelf);
        p.Quit();
        p.Launch();
        Assert.Equal(2, Play.C.GetGraphicsLevel());
        Settings(p, "Screen");
        p.Must("Graphics: High");
        Assert.Contains("Graphics: Low", p.Text);
    }

    [Fact]
    public void StatisticsShowTheTimeUntilTheFirstNeedRunsOut()
    {
        var p = Play.NewLife();
        p.Must("Menu"); p.Must("Statistics"); p.Must("Statistics");
        var s = Play.C.player.states;
        // Each need lasts current / coof seconds at its present rate; the smallest of these is the
        // time shown.
        float left = (float)s.Min(x => x.current / x.coof);
        Assert.Contains("Time until a need runs out: " + Play.C.TextTimer(left, true), p.Text);
        Assert.Contains("Name: Ann", p.Text);
    }

    [Fact]
    public void ASwipePastTheLimitStopsThereAndSpringsBack()
    {
        var p = Play.NewLife();
        var cam = CameraCont.use;
        // The swipe goes from screen x 1000 to 0 at y 1000 over half a second, carrying the camera
        // past its upper limit camLimit.y before it springs back.
        p.Swipe(1000, 1000, 0, 1000, 0.5f);
        Assert.True(cam.transform.position.x > cam.camLimit.y);
        p.Wait(1);
        Assert.Equal(cam.camLimit.y, cam.transform.position.x, 3);
        p.Swipe(0, 1000, 1000, 1000, 0.5f);
        // Two swipes back carry it to the lower limit camLimit.x.
        p.Swipe(0, 1000, 1000, 1000, 0.5f);
        p.Wait(1);
        Assert.Equal(cam.camLimit.x, cam.transform.position.x, 3);
    }
}

public class ServerTests
{
    [Fact]
    public void ARegisteredSaveComesBackOnAFreshDevice()
    {
        // A random suffix keeps the login unique across runs against the same server.
        string login = "ann" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
        var p = Play.NewLife("Ann", "Easy");
        p.Must("Menu"); p.Must("Settings"); p.Must("Cloud save"); p.Must("Register");
        p.Type(login);
        p.Must("Apply");
        p.Wait(1);
        Assert.Contains("You are logged in as " + login, p.Text);
        // The sync preference is split on ';': field 1 holds the password, and field 2 holds a
        // counter that the upload must move off "0".
        string pass = UnityEngine.PlayerPrefs.GetString("sync").Split(';')[1];
        p.Back();
        while (Play.C.menu) p.Back();
        p.Cheat("+500₽");
        p.Must("Menu"); p.Must("Settings"); p.Must("Cloud save"); p.Must("Upload");
        p.Wait(1);
        Assert.NotEqual("0", UnityEngine.PlayerPrefs.GetString("sync").Split(';')[2]);

        var q = Play.NewLife("Bob", "Hard");
        q.Must("Menu"); q.Must("Settings"); q.Must("Cloud save"); q.Must("Log in");
        // Field #1 takes the password and #2 the login, so this pair fails.
        q.Type("#1 wrong");
        q.Type("#2 " + login);
        q.Must("Apply");
        Assert.Contains("Wrong login or password.", q.Text);
        q.Back();
        q.Must("Cloud save");
        q.Must("Log in");
        q.Type("#1 " + pass);
        q.Type("#2 " + login);
        q.Must("Apply");
        q.Must("Load");
        q.Wait(3);
        Assert.Equal("Ann", Play.Data.name);
        Assert.Equal(550, Play.Data.money);
        // Bob's Hard life is replaced by Ann's uploaded save; 550 is the 500 from the cheat on top
        // of her 50.
        Assert.Equal(0, Play.Data.l);

        // A device that has never synced (no counter) downloads; a counter that is no number loads nothing.
        var r = Play.NewLife("Cid");
        r.Quit();
        UnityEngine.PlayerPrefs.SetString("sync", login + ";" + pass + ";;");
        r.Launch();
        Assert.Equal("Ann", Play.Data.name);
        r.Quit();
        UnityEngine.PlayerPrefs.SetString("sync", login + ";" + pass + ";x;");
        r.Launch();
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnErrorIsReportedWithTheSaveAndACommentFollowsIt()
    {
        // Counting reports first lets the assertion below find exactly one new one.
        int before = GameServer.Reports.Count();
        var p = Play.NewLife();
        p.Must("Menu"); p.Must("Settings"); p.Must("Cloud save"); p.Must("Change password");
        p.Wait(1);
        Assert.True(Logs.gameError);
        var report = GameServer.Reports.Last();
        Assert.Equal(before + 1, GameServer.Reports.Count());
        Assert.Contains("NullReferenceException", report.log);
        // The report carries the save as JSON, so the name appears quoted.
        Assert.Contains("\"name\":\"Ann\"", report.save);
        p.Must("Add comment");
        p.Type("I changed my password");
        p.Must("Send comment");
        p.Wait(1);
        Assert.Contains("Comment sent", p.Text);
        Assert.Equal(new[] { "I changed my password" }, GameServer.Reports.Last().comments);
    }

    [Fact]
    public void DarkWeatherInTheCityTurnsTheDaylightOff()
    {
        GameServer.Configure(new[] { "--city", "Darktown", "--weather", "Darktown=Thunderstorm" });
        try
        {
            var p = Play.NewLife();
            // The first relaunch only stores the city; the dark weather takes effect after the
            // second.
            p.Quit(); p.Launch();
            Assert.Equal("Darktown", UnityEngine.PlayerPrefs.GetString("city"));
            p.Quit(); p.Launch();
            p.Wait(1);
            Assert.True(Play.C.weatherDark);
            Assert.False(Play.C.times[0].lights[0].enabled);
            Assert.Contains("Light", p.Text);
            p.Menu("Window", "Water bags");
            Assert.Contains("Not in this weather.", p.Text);
        }
        finally { GameServer.Configure(new string[0]); }
    }
}
