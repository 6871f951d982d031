/*
 * Exercises food delivery: a dish is ordered at the PC, delivered after a wait, taken at the door
 * and eaten. Its leftovers raise the rubbish count that speeds the calm drain until the bag goes
 * down the chute.
 */
using Xunit;

public class FoodTests
{
    /// <summary>Orders a dish at the PC, waits for it and opens the door.</summary>
    static void Order(Play p, string dish)
    {
        p.Menu("PC", "Food", dish);
        p.Must("Yes");
        Assert.True(Play.Data.eat.o);
        p.Must("Back");
        // 601 seconds in half-second steps covers the delivery wait before the door is tapped.
        p.Wait(601, 0.5f);
        Assert.True(p.TapObject("Door"));
        p.Wait(4);
        Assert.True(Play.Data.eat.s);
    }

    static void OrderAndEat(Play p, string dish)
    {
        Order(p, dish);
        p.Menu("PC", "Food");
        p.Must("Yes");
        p.Wait(3);
    }

    [Fact]
    public void OrderedFoodArrivesAtTheDoorAndIsEaten()
    {
        var p = Play.NewLife();
        var s = Play.C.player.states;
        double limit = Play.C.diffLevels[Play.Data.l].limit;
        Order(p, "Noodles");
        Assert.Equal(20, Play.Data.money);
        p.Menu("PC", "Food");
        p.Must("Yes");
        double calm = s[2].current;
        p.Wait(3);
        // Eating takes 0.2 of the difficulty limit off calm; the lower bound allows 10 more for
        // the drain during the three-second wait.
        Assert.InRange(s[2].current, calm - 0.2 * limit - 10, calm - 0.2 * limit);
        Assert.Equal(10, Play.Data.t);
        Assert.False(Play.Data.eat.s);
    }

    [Fact]
    public void RubbishOverHalfSpeedsTheCalmDrainUntilItGoesDownTheChute()
    {
        var p = Play.NewLife();
        var calm = Play.C.player.states[2];
        float rate = calm.coof;
        p.Cheat("+500₽");
        OrderAndEat(p, "Burger");
        OrderAndEat(p, "Burger");
        Assert.Equal(rate, calm.coof, 3);
        OrderAndEat(p, "Noodles");
        // Noodles add 10 to t, as the test above shows, so the two burgers account for the other
        // 40.
        Assert.Equal(50, Play.Data.t);
        Assert.Equal(rate * 2, calm.coof, 3);
        p.Wait(2);
        Assert.Contains("The rubbish makes calm drain faster.", p.Text);
        p.Back();
        p.Menu("TrashBin", "Take the bag");
        p.Wait(3);
        p.Menu("Door", "Hallway");
        p.Wait(2);
        p.Menu("Chute", "Drop the bag");
        p.Wait(2);
        // Dropping the bag clears t, but the rate returns to normal only once the player is back
        // home.
        Assert.Equal(0, Play.Data.t);
        p.Menu("FlatDoor", "Go home");
        p.Wait(2);
        Assert.Equal(rate, calm.coof, 3);
    }

    [Fact]
    public void TheDishAtThePCIsEatenAndWorkGoesOn()
    {
        var p = Play.NewLife();
        Order(p, "Noodles");
        p.Menu("PC", "Job", "Work");
        Assert.True(p.TapObject("noodles"));
        p.Must("Yes");
        p.Wait(3);
        Assert.False(Play.Data.eat.s);
        Assert.Equal(10, Play.Data.t);
        Assert.Equal(1, Play.C.player.cAction2);
    }
}
