/*
 * Tests PC jobs: work pay and its extra drain, learning stages that shorten the pay interval, and
 * refusal when the power is off.
 */
using Xunit;

public class PCTests
{
    [Fact]
    public void WorkPaysOneRublePerIntervalAndDrainsByThePCFactor()
    {
        var p = Play.NewLife();
        var s = Play.C.player.states;
        float food = s[0].coof, energy = s[1].coof;
        p.Menu("PC", "Job", "Work");
        Assert.Equal(1, Play.C.player.cAction2);
        // Working multiplies the food and energy rates by five.
        Assert.Equal(food * 5, s[0].coof, 3);
        Assert.Equal(energy * 5, s[1].coof, 3);
        int money = Play.Data.money;
        float interval = Play.C.GetWorkEarning(0);
        // Three intervals plus one second, in quarter-second steps, must pay exactly 3.
        p.Wait(interval * 3 + 1, 0.25f);
        Assert.Equal(money + 3, Play.Data.money);
    }

    [Fact]
    public void LearningReachesTheNextStageAndRaisesThePay()
    {
        var p = Play.NewLife();
        float before = Play.C.GetWorkEarning(0);
        p.Menu("PC", "Job", "Learning");
        Assert.Equal(8, Play.C.player.cAction2);
        // workStages[0] plus five seconds of learning finishes the first stage.
        p.Wait(Play.C.workStages[0] + 5, 1);
        Assert.Equal(1, Play.Data.wl.n);
        // GetWorkEarning returns seconds per ruble, so a smaller value means higher pay.
        Assert.True(Play.C.GetWorkEarning(0) < before);
        Assert.Contains("Training complete", p.Text);
    }

    [Fact]
    public void PowerOffRefusesWork()
    {
        var p = Play.NewLife();
        p.Menu("Switchbox", "Switch");
        Assert.True(Play.Data.lOff);
        p.Menu("PC", "Job");
        Assert.Contains("The power is off.", p.Text);
        Assert.NotEqual(1, Play.C.player.cAction2);
    }
}
