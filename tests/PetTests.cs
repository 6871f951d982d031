/*
 * Follows a cat from a refused, then accepted, store purchase through naming, stroking and
 * feeding, checking the calm rate and food time on the way.
 */
using UnityEngine.Purchasing;
using Xunit;

public class PetTests
{
    [Fact]
    public void ABoughtCatIsNamedPlayedWithAndFed()
    {
        var p = Play.NewLife();
        p.Cheat("+500₽");
        p.Must("Menu"); p.Must("Shop"); p.Must("Cat");
        p.Must("Cat($1.99)");
        Assert.Contains("The purchase was not completed.", p.Text);
        Assert.False(Play.Data.a[0].s);
        p.Back();
        UnityPurchasing.acceptPurchases = true;
        // The finally clears the flag so later purchases are refused again, even if a tap fails.
        try { p.Must("Cat"); p.Must("Cat($1.99)"); }
        finally { UnityPurchasing.acceptPurchases = false; }
        p.Wait(2);
        Assert.True(Play.Data.a[0].s);
        p.Back();
        p.Must("Cat"); p.Must("Purchased");
        p.Type("Tom");
        p.Must("OK");
        Assert.Equal("Tom", Play.Data.a[0].name);
        while (Play.C.menu) p.Back();
        var calm = Play.C.player.states[2];
        Assert.True(calm.coof > 0);
        p.Menu("Cat", "Stroke");
        p.Wait(5);
        Assert.Equal(5, Play.C.player.cAction2);
        // Stroking turns the calm rate negative, so calm rises.
        Assert.True(calm.coof < 0);
        int money = Play.Data.money;
        p.Must("Menu"); p.Must("Shop"); p.Must("Cat"); p.Must("Feed"); p.Must("Buy (100 ₽)");
        p.Wait(3);
        p.Wait(3);
        Assert.Equal(money - 100, Play.Data.money);
        // After the 100 ₽ feed, sp sits at or just under 28800.
        Assert.InRange(Play.Data.a[0].sp, 28790, 28800);
        Assert.True(Play.C.player.AnimalX2());
    }
}
