using Xunit;

public class MiniGameTests
{
    [Fact]
    public void PaperThrowCountsHitsRewardsCalmAndLocksTheDay()
    {
        var p = Play.NewLife();
        var calm = Play.C.player.states[2];
        p.Menu("PC", "Leisure", "Paper throw");
        p.Wait(1);
        Assert.Equal(0, Play.C.games.cGame);
        p.Back();
        p.Wait(1);
        for (int i = 0; i < 10; i++)
        {
            if (i == 0) p.Swipe(540, 1700, 540, 800);
            else p.Swipe(540, 1700, 540, 1250);
            p.Wait(3);
        }
        Assert.Equal(1, Play.Data.games[0].p);
        double before = calm.current;
        p.Wait(2);
        Assert.Equal(-1, Play.C.games.cGame);
        Assert.Contains("You scored 1 point of 10.", p.Text);
        Assert.InRange(calm.current - before, 2 * 864 - 10, 2 * 864);
        Assert.Equal(TimeCont.use.time.DayOfYear, Play.Data.games[0].d);
        p.Back();
        p.Menu("PC", "Leisure", "Paper throw");
        Assert.Contains("You have played this game today.", p.Text);
    }
}

public class StreetGameTests
{
    [Fact]
    public void AWaterBagOverTheWalkersScoresAndBesideThemDoesNot()
    {
        var p = Play.NewLife();
        p.Menu("Window", "Water bags");
        Assert.Equal(1, Play.C.games.cGame);
        p.Back();
        p.Wait(1);
        p.Hold(1.2f);
        p.Wait(10);
        int over = Play.Data.games[1].p;
        Assert.True(over > 0);
        p.Swipe(540, 960, 0, 960);
        for (int i = 0; i < 9; i++) { p.Hold(1.2f); p.Wait(10); }
        p.Wait(2);
        Assert.Equal(over, Play.Data.games[1].p);
        Assert.Equal(-1, Play.C.games.cGame);
        Assert.Contains("Calm: +" + 2 * over + "%", p.Text);
        Assert.Equal(TimeCont.use.time.DayOfYear, Play.Data.games[1].d);
    }
}
