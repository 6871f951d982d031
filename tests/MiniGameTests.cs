using System;
using System.Linq;
using UnityEngine;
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
        // The wind (+z) blows to the right: a throw aimed left of it lands in the bin, one aimed right of it beside.
        p.Swipe(540, 1700, 440, 800);
        p.Wait(3);
        Assert.Equal(1, Play.Data.games[0].p);
        p.Swipe(540, 1700, 640, 800);
        p.Wait(3);
        Assert.Equal(1, Play.Data.games[0].p);
        for (int i = 2; i < 10; i++)
        {
            p.Swipe(540, 1700, 540, 1250);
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
    static float[] Walkers(ArmStreetGame hand) => hand.sg.hs.Select(h => h.transform.position.x).ToArray();

    /// <summary>Looks at the walkers twice and leads them: where each will be when a bag thrown now
    /// lands (after the swipe, a 1.2 s hold, and the fall while the bag shrinks to 0.05 at 0.1 a second).</summary>
    static float[] WhereTheyWillBe(Play p, ArmStreetGame hand)
    {
        GameObject[] seen;
        float[] x0;
        do { seen = hand.sg.hs.ToArray(); x0 = Walkers(hand); p.Wait(0.5f); } while (!seen.SequenceEqual(hand.sg.hs));
        float t = 0.35f + 1.23f + (hand.waterBag.transform.localScale.x - 0.05f) * 10;
        return Walkers(hand).Select((x, i) => x + (x - x0[i]) * 2 * t).ToArray();
    }

    static int Splashes() => GameObject.FindGameObjectsWithTag("MGObject").Count(g => g.name == "Splash(Clone)");

    /// <summary>Moves the hand to x, throws there and watches the bag land: the walkers within 0.15 of it then.</summary>
    static int ThrowAt(Play p, ArmStreetGame hand, float x)
    {
        float dx = (x - hand.transform.position.x) * 540;
        p.Swipe(540 - dx / 2, 960, 540 + dx / 2, 960);
        p.Hold(1.2f);
        int splashes = Splashes();
        float[] seen = Walkers(hand);
        for (int i = 0; i < 600 && Splashes() == splashes; i++) { seen = Walkers(hand); p.Wait(1 / 30f); }
        // The next bag's size settles in a second or two.
        p.Wait(1.5f);
        return seen.Count(w => Math.Abs(w - hand.transform.position.x) < 0.15f);
    }

    [Fact]
    public void AWaterBagScoresTheWalkersWhereItLands()
    {
        var p = Play.NewLife();
        p.Menu("Window", "Water bags");
        Assert.Equal(1, Play.C.games.cGame);
        p.Back();
        p.Wait(2);
        var hand = UnityEngine.Object.FindObjectOfType<ArmStreetGame>();
        for (int throws = 0; throws < 10; throws++)
        {
            int points = Play.Data.games[1].p;
            // Every other bag goes where no walker will be, the rest lead the walker nearest the hand.
            float[] ahead = WhereTheyWillBe(p, hand);
            while (throws % 2 == 0 && !ahead.Any(x => Math.Abs(x) < 1.8f)) ahead = WhereTheyWillBe(p, hand);
            float aim = throws % 2 == 1 ? Enumerable.Range(0, 37).Select(i => -1.8f + i * 0.1f).OrderByDescending(x => ahead.Min(a => Math.Abs(a - x))).First()
                : ahead.Where(x => Math.Abs(x) < 1.8f).OrderBy(x => Math.Abs(x - hand.transform.position.x)).First();
            int under = ThrowAt(p, hand, aim);
            if (throws % 2 == 0) Assert.True(under > 0);
            if (throws == 1) Assert.Equal(0, under);
            Assert.Equal(points + under, Play.Data.games[1].p);
        }
        int score = Play.Data.games[1].p;
        Assert.InRange(score, 5, 10);
        p.Wait(2);
        Assert.Equal(-1, Play.C.games.cGame);
        Assert.Contains("You scored " + score + " points of 10. | Calm: +" + 2 * score + "%", p.Text);
        Assert.Equal(TimeCont.use.time.DayOfYear, Play.Data.games[1].d);
    }
}
