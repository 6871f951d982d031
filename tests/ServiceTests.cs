/*
 * Tests services bought or switched in the game: the power switchbox, nootropic speed-ups,
 * rewarded ads, store purchases and the notifications scheduled on quit. Store calls are refused
 * unless UnityPurchasing.acceptPurchases is set, and each test that sets it clears it in a finally
 * block.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void CuttingThePowerStopsWorkAndRefusesALampUntilItIsBack()
    {
        var p = Play.NewLife();
        p.Menu("PC", "Job", "Work");
        Assert.Equal(1, Play.C.player.cAction2);
        p.Menu("Switchbox", "Switch");
        Assert.True(Play.Data.lOff);
        // Cutting the power stops work at once, setting cAction2 to 0.
        Assert.Equal(0, Play.C.player.cAction2);
        p.Menu("PC", "Desk lamp");
        Assert.Contains("The power is off.", p.Text);
        Assert.False(Play.Data.lampStat[1]);
        p.Back();
        p.Menu("Switchbox", "Switch");
        Assert.False(Play.Data.lOff);
        p.Menu("PC", "Desk lamp");
        Assert.True(Play.Data.lampStat[1]);
    }

    [Fact]
    public void ANootropicHalvesThePayIntervalAndCostsOne()
    {
        var p = Play.NewLife();
        p.Menu("PC", "Job", "Work");
        p.Must("nootropics");
        p.Must("Use (you have 1)");
        Assert.Equal(0, Play.Data.nootrop);
        // speedTime must be above 86000 right after use.
        Assert.True(Play.Data.speedTime > 86000);
        p.Back();
        int money = Play.Data.money;
        p.Wait(Play.C.GetWorkEarning(0) * 2 + 1, 0.25f);
        // With the interval halved, two full intervals plus a second pay 4 rather than 2.
        Assert.Equal(money + 4, Play.Data.money);
        p.Must("nootropics");
        p.Must("Use (you have 0)");
        // A second use is refused while the first speed-up runs.
        Assert.Contains("A speed-up is already running.", p.Text);
    }

    [Fact]
    public void ARewardedAdPaysAfterTheGameReloads()
    {
        var p = Play.NewLife();
        int money = Play.Data.money;
        p.Must("money");
        p.Must("Watch an ad 25₽");
        p.Wait(3);
        Assert.Equal(money + 25, Play.Data.money);
        Assert.Equal(0, Play.Data.d);
    }

    [Fact]
    public void TheStoreCountsAnAcceptedPackAndAnUnpaidOneChangesNothing()
    {
        var p = Play.NewLife();
        p.Must("nootropics");
        p.Must("10 nootropics");
        // Without acceptance the pack changes nothing; once accepted, it adds 10 to the starting
        // 1.
        Assert.Equal(1, Play.Data.nootrop);
        Assert.Contains("The purchase was not completed.", p.Text);
        p.Back();
        UnityPurchasing.acceptPurchases = true;
        try { p.Must("nootropics"); p.Must("10 nootropics"); }
        finally { UnityPurchasing.acceptPurchases = false; }
        Assert.Equal(11, Play.Data.nootrop);
        Assert.Equal(1, Purchaser.use.products[1].save);
        p.Quit();
        // The fifth character of the stored string must be '1' once the game quits.
        Assert.Equal('1', UnityEngine.PlayerPrefs.GetString("assembly-info")[4]);
    }

    [Fact]
    public void QuittingWithNotificationsOnSchedulesTheNeedAndTheFood()
    {
        var p = Play.NewLife();
        p.Must("Menu"); p.Must("Settings"); p.Must("Notifications");
        while (Play.C.menu) p.Back();
        p.Menu("PC", "Food", "Noodles");
        p.Must("Yes");
        p.Must("Back");
        // Clearing earlier entries leaves only what this quit schedules.
        NotificationManager.CancelAll();
        var s = Play.C.player.states;
        double first = s.Min(x => x.current / x.coof);
        double food = Play.Data.eat.t;
        p.Quit();
        // Delays must be within 3 seconds of the first need running out and of the food's arrival
        // time.
        Assert.Contains(NotificationManager.Scheduled, n => n.text == "You are dying!" && System.Math.Abs(n.delay.TotalSeconds - first) < 3);
        Assert.Contains(NotificationManager.Scheduled, n => n.text == "Noodles has arrived." && System.Math.Abs(n.delay.TotalSeconds - food) < 3);
        p.Launch();
        // Launching again cancels all scheduled notifications.
        Assert.Empty(NotificationManager.Scheduled);
    }
}
