/*
 * Tests room objects: sleeping in the bed, shop items delivered to the door with their calm bonus,
 * the pillow, walking around a corner, and the ceiling lamp. Several tests buy items through
 * BuyAndReceive and wait half a day for delivery before tapping the door.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
    /// <summary>Buys a shop item with the money the cheat gives, and lets it arrive at the door.</summary>
    static void BuyAndReceive(Play p, string category, string item)
    {
        p.Cheat("+500₽");
        p.Menu("PC", "Leisure", "Shop");
        p.Wait(1);
        p.Must(category);
        p.Must(item);
        p.Must("Buy");
        p.Must("Buy");
        p.Must("Back");
        p.LeaveShop();
        p.Wait(2);
    }

    [Fact]
    public void SleepRestoresEnergyFiveTimesFasterAndWakingUndoesIt()
    {
        var p = Play.NewLife();
        var energy = Play.C.player.states[1];
        float rate = energy.coof;
        Assert.True(p.TapObject("Bed"));
        p.Wait(3);
        Assert.Equal(3, Play.C.player.cAction2);
        // Sleeping flips the energy rate to five times its size with the sign reversed, so energy
        // rises.
        Assert.Equal(-5 * rate, energy.coof, 3);
        double before = energy.current;
        p.Wait(100, 1);
        // Over 100 one-second steps, energy should rise by 500 times the awake rate, give or take
        // 10.
        Assert.InRange(energy.current - before, 5 * rate * 100 - 10, 5 * rate * 100 + 10);
        Assert.True(p.TapObject("Floor"));
        p.Wait(3);
        Assert.Equal(rate, energy.coof, 3);
    }

    [Fact]
    public void ABoughtItemArrivesInUseWithTheCalmBonusAndAPillowTurnsAfterADayOfSleep()
    {
        var p = Play.NewLife("Ann", "Easy");
        int money = Play.Data.money + 500;
        BuyAndReceive(p, "category290", "item318");
        // money already includes the 500 from the cheat, so the item costs 300.
        Assert.Equal(money - 300, Play.Data.money);
        Assert.True(Play.Data.shop[0].items[0].o);
        p.Wait(43200, 10);
        double calm = Play.C.player.states[2].current;
        Assert.True(p.TapObject("Door"));
        p.Wait(5);
        Assert.True(Play.Data.shop[0].items[0].s, p.Text);
        Assert.Equal(1, Play.Data.shop[0].cUse);
        Assert.Contains("Calm: +5%", p.Text);
        // 5% of 172800 is 8640; the 50 below it allows for drain during the wait.
        Assert.InRange(Play.C.player.states[2].current - calm, 0.05 * 172800 - 50, 0.05 * 172800);
        p.Back();
        float awake = Play.C.player.states[2].coof;
        Assert.True(p.TapObject("Bed"));
        p.Wait(3);
        p.Menu("Bed", "Pillow", "Turn over");
        Assert.Contains("The pillow can be turned over in:", p.Text);
        Assert.False(Play.Data.pillowBack);
        p.Back();
        // 86500 seconds in 10-second steps passes a full day asleep; after that, turning the
        // pillow is allowed and the player keeps sleeping.
        p.Wait(86500, 10);
        p.Menu("Bed", "Pillow", "Turn over");
        Assert.True(Play.Data.pillowBack);
        Assert.Equal(3, Play.C.player.cAction2);
        p.Menu("Bed", "Pillow", "Take away");
        Assert.Equal(0, Play.C.player.cAction2);
        Assert.Equal(awake, Play.C.player.states[2].coof, 3);
    }

    [Fact]
    public void TwoItemsAtOneDoorSaveTheCalmTheyGive()
    {
        var p = Play.NewLife("Ann", "Easy");
        BuyAndReceive(p, "category290", "item318");
        BuyAndReceive(p, "category290", "item319");
        p.Wait(43200, 10);
        double calm = Play.C.player.states[2].current;
        Assert.True(p.TapObject("Door"));
        p.Wait(1);
        double shown = Play.C.player.states[2].current;
        // Two items give 10%, which is 17280, minus up to 50 of drain.
        Assert.InRange(shown - calm, 0.1 * 172800 - 50, 0.1 * 172800);
        p.Quit();
        // The save written on quit must hold the calm value shown, within one unit.
        Assert.InRange(Play.Data.states[2], shown - 1, shown + 1);
    }

    [Fact]
    public void AWalkAcrossTheCornerIsPushedAlongItsEdge()
    {
        var p = Play.NewLife();
        // Projects a floor point to the screen and flips y against a 1920-pixel height before
        // tapping.
        void Walk(float x, float z) { var s = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)); p.Tap(s.x, 1920 - s.y); }
        Walk(-2.2f, -2.1f);
        p.Wait(3);
        Walk(-3.8f, -2.1f);
        var at = Play.C.player.transform;
        for (int i = 0; i < 30; i++)
        {
            p.Wait(1 / 30f);
            // While x is between -3.1 and -2.8, the player must stay at z -2.3 or less, with 0.001
            // slack.
            if (at.position.x < -2.8f && at.position.x > -3.1f) Assert.True(at.position.z <= -2.3f + 1e-3f, "z " + at.position.z);
        }
        Assert.Equal(-3.8f, at.position.x, 2);
    }

    [Fact]
    public void TheCeilingLampSwingsWhenItIsOff()
    {
        var p = Play.NewLife();
        Assert.False(Play.Data.lamp);
        Assert.True(p.TapObject("LampBody"));
        Assert.True(GameObject.Find("/Room/LampBody").GetComponent<Animation>()["hitLamp"].enabled);
    }
}
