/*
 * Covers the random event a seeded new life triggers first, how a pending door event survives a
 * restart, and how a loan is repaid.
 */
using Xunit;

public class EventTests
{
    [Fact]
    public void ALoanAtTheDoorComesBackWithInterest()
    {
        var p = Play.NewLife(seed: 6);
        p.FirstEvent();
        Assert.Equal(1, Play.Data.doorEvent);
        Assert.Contains("Knock knock", p.Text);
        p.Back();
        Assert.True(p.TapObject("Door"));
        p.Wait(4);
        p.Must("Lend");
        p.Wait(2);
        Assert.Equal(1, Play.Data.loan.num);
        // Lending the 50₽ the neighbour asks for leaves 0, so the life started with 50; the
        // repayment below brings 75, which is the 50 back plus 25.
        Assert.Equal(0, Play.Data.money);
        p.Must("OK");
        p.Wait(3601, 1);
        Assert.Contains("The neighbour came to pay you back.", p.Text);
        p.Back();
        Assert.True(p.TapObject("Door"));
        p.Wait(5);
        Assert.Equal(75, Play.Data.money);
        Assert.Equal(0, Play.Data.loan.num);
    }

    [Fact]
    public void OneEventADayAndAKnockWaitsThroughARestart()
    {
        var p = Play.NewLife();
        p.FirstEvent();
        p.Must("Refuse");
        Assert.Equal(1, Play.Data.events[6]);
        p.Quit();
        p.Launch();
        // Eleven seconds after the relaunch no new event may start, since one already happened
        // this day.
        p.Wait(11);
        Assert.Equal(0, Play.Data.cEvent);
        Assert.Equal(0, Play.Data.doorEvent);
        Assert.Equal("", Play.C.helpText[0]);

        p = Play.NewLife(seed: 6);
        p.FirstEvent();
        // Backing out ignores the knock, so the door event is still pending when the game quits.
        p.Back();
        p.Wait(2);
        p.Quit();
        p.Launch();
        Assert.Equal(1, Play.Data.doorEvent);
        Assert.True(p.TapObject("Door"));
        p.Wait(4);
        Assert.Contains("The neighbour asks to borrow 50₽.", p.Text);
    }

    [Fact]
    public void TheStuffyEventOpensTheWindow()
    {
        var p = Play.NewLife(seed: 15);
        p.FirstEvent();
        p.Must("Open the window");
        p.Wait(8);
        Assert.True(Play.Data.windowOpen);
        Assert.Contains("The window is open.", p.Text);
    }
}
