/*
 * Tests life and death over time: needs running out, revival with nootropics, earnings and drain
 * while away, the daily gift, and penalties for a long absence or a clock set back. It also covers
 * loading saves that were cut short or lack fields. Away shifts the clock between sessions, and
 * Quit/Launch go through the saved state.
 */
using System;
using UnityEngine.Purchasing;
using Xunit;

public class LifeTests
{
    static void BuyInTest(Play p, params string[] buttons)
    {
        // Store purchases succeed only while this flag is set; the finally clears it even if a tap
        // fails, so later tests see refusals again.
        UnityPurchasing.acceptPurchases = true;
        try { foreach (string b in buttons) p.Must(b); }
        finally { UnityPurchasing.acceptPurchases = false; }
    }

    [Fact]
    public void ANeedRunningOutKillsAndThreeNootropicsRevive()
    {
        var p = Play.NewLife();
        BuyInTest(p, "nootropics", "3 nootropics");
        // One nootropic from the start plus the pack of three.
        Assert.Equal(4, Play.Data.nootrop);
        int money = Play.Data.money;
        p.Away(50000);
        p.Wait(2);
        Assert.True(Play.C.player.dead);
        Assert.Contains("Reason: Calm", p.Text);
        p.Must("Revive");
        p.Must("Use Nootropic");
        p.Wait(3);
        Assert.False(Play.C.player.dead);
        Assert.Equal(1, Play.Data.nootrop);
        // Revival halves the money and keeps the odd ruble: 75 would become 75 - 37 = 38.
        Assert.Equal(money - money / 2, Play.Data.money);
        foreach (var s in Play.C.player.states) Assert.InRange(s.current, 86400 - 10, 86400);
    }

    [Fact]
    public void TimeAwayWhileWorkingDrainsAndPays()
    {
        var p = Play.NewLife();
        p.Menu("PC", "Job", "Work");
        p.Quit();
        float food = Play.Data.states[0];
        int money = Play.Data.money;
        p.Away(3600);
        Assert.Equal(1, Play.C.player.cAction2);
        int away = TimeCont.use.diffInSeconds;
        Assert.InRange(away, 3595, 3610);
        Assert.InRange(Play.C.player.states[0].current, food - away * 5 - 2, food - away * 5);
        // Pay is one ruble per interval returned by GetWorkEarning: 3600 seconds at a 60-second
        // interval would pay 60.
        Assert.Equal(money + (int)Math.Round(away / Play.C.GetWorkEarning(0)), Play.Data.money);
    }

    [Fact]
    public void ComingBackTheNextDayBringsTheGift()
    {
        var p = Play.NewLife("Ann", "Easy");
        int money = Play.Data.money;
        p.Away(TimeCont.use.time.TimeOfDay.TotalSeconds + 60);
        p.Wait(3);
        Assert.Equal(1, Play.Data.giftNum);
        Assert.Equal(money + 50, Play.Data.money);
        Assert.Contains("Daily gift: 1", p.Text);
    }

    [Fact]
    public void TwoWeeksAwayAndAClockSetBackEachCostHalfTheMoney()
    {
        var p = Play.NewLife();
        p.Away(15 * 86400);
        p.Wait(3);
        Assert.Contains("Long absence", p.Text);
        Assert.Equal(25, Play.Data.money);
        Assert.False(Play.C.player.dead);
        p.Back();
        p.Away(-7200);
        p.Wait(3);
        Assert.Contains("Time machine", p.Text);
        // Integer halving again: 25 - 25 / 2 = 13.
        Assert.Equal(13, Play.Data.money);
    }

    [Fact]
    public void AQuitWhileThePriceIsCountedSavesTheMoneyTheCountEndsAt()
    {
        var p = Play.NewLife();
        p.Menu("PC", "Food", "Noodles");
        p.Must("Yes");
        p.Quit();
        p.Launch();
        Assert.Equal(20, Play.Data.money);
    }

    [Fact]
    public void ASaveWithoutShopsOrGamesLoadsWithEmptyOnes()
    {
        var p = Play.NewLife();
        p.Quit();
        // The save holds only a name and money, so the missing shop and game lists must be created
        // on load.
        UnityEngine.PlayerPrefs.SetString("pl", "{\"name\":\"Ann\",\"money\":7}");
        p.Launch();
        Assert.DoesNotContain(null, Play.Data.shop);
        Assert.DoesNotContain(null, Play.Data.games);
        Assert.Contains("7 ₽", p.Text);
    }

    [Fact]
    public void LongFramesCountNoTimeAwayAtTheNextStart()
    {
        var p = Play.NewLife();
        p.Wait(2000, 2);
        p.Quit();
        p.Launch();
        // Two-second frames over 2000 seconds must count as played time, not as time away.
        Assert.InRange(TimeCont.use.diffInSeconds, 0, 5);
    }
}
