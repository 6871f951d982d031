/*
 * Drives the shop, poster and clothes selectors through the Play harness and checks both the
 * in-memory state and what survives a quit and relaunch. Each test starts a fresh life, so no
 * state carries between them.
 */
using Xunit;

public class DecorTests
{
    [Fact]
    public void OnlyTheExactTabSequenceOpensTheCheats()
    {
        var p = Play.NewLife();
        p.Menu("PC", "Leisure", "Shop");
        p.Wait(1);
        // Each character is one tap: '1' presses "Purchased", anything else "Ordered". This
        // sequence differs from the one below only in its last tap, so it checks that a near miss
        // leaves the cheats hidden.
        foreach (char k in "11211212121") p.Must(k == '1' ? "Purchased" : "Ordered");
        Assert.DoesNotContain("Cheats:", p.Text);
        foreach (char k in "11211212122") p.Must(k == '1' ? "Purchased" : "Ordered");
        Assert.Contains("Cheats:", p.Text);
    }

    [Fact]
    public void APlacedPosterIsSavedAndHangsAfterARestart()
    {
        var p = Play.NewLife("Ann", "Easy");
        p.Cheat("+500₽");
        p.Menu("PC", "Leisure", "Shop");
        p.Wait(1);
        p.Must("category293"); p.Must("posterCat"); p.Must("Buy"); p.Must("Buy"); p.Must("Back");
        p.LeaveShop();
        // Advances 17300 seconds in 10-second steps so the order can arrive before the door is
        // tapped.
        p.Wait(17300, 10);
        Assert.True(p.TapObject("Door"));
        p.Wait(5);
        p.Must("OK");
        Assert.True(p.TapObject("Poster1"));
        p.Must("Apply");
        p.Wait(1);
        Assert.Equal(new[] { 0, 2 }, Play.Data.posters);
        p.Quit();
        p.Launch();
        Assert.Equal(1, Play.C.posters[1].imageNum);
        Assert.True(Play.C.posters[1].r.enabled);
    }

    [Fact]
    public void TheSelectorBuysAPricedItemForMoneyThenAppliesIt()
    {
        var p = Play.NewLife();
        p.Cheat("+500₽");
        int money = Play.Data.money;
        p.Must("Menu"); p.Must("Room"); p.Must("Clothes");
        p.Wait(3);
        p.Must("arrowRight");
        Assert.Equal("Hoodie", Play.C.helpText[2]);
        p.Must("Buy (200 ₽)");
        p.Wait(2);
        Assert.Equal(money - 200, Play.Data.money);
        Assert.True(Play.Data.shop[5].items[1].s);
        Assert.Equal(0, Play.Data.shop[5].cUse);
        p.Must("Use");
        Assert.Equal(1, Play.Data.shop[5].cUse);
        Assert.Equal("torso1", Play.C.player.pos[0].sprites[0].sprite.name);
    }
}
