/*
 * Checks the start of a new game: the first screen, the name and difficulty choice, and the full
 * needs kept while the tutorial is left unfinished.
 */
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameReachesTheNameWindow()
    {
        var p = new Play();
        p.Wait(2);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("textfield", p.Text);
        Assert.Contains("50 ₽", p.Text);
    }

    [Fact]
    public void NameAndDifficultySetTheNeeds()
    {
        var p = Play.NewLife("Bob:the", "Hard");
        // Only the part before the colon is kept as the name.
        Assert.Equal("Bob", Play.Data.name);
        Assert.Equal(2, Play.Data.l);
        var s = Play.C.player.states;
        // Hard starts each need at a quarter of the tutorial values below, for example 172800 / 4
        // = 43200, with 20 allowed for drain.
        Assert.InRange(s[0].current, 43200 - 20, 43200);
        Assert.InRange(s[1].current, 32400 - 20, 32400);
        Assert.InRange(s[2].current, 21600 - 20, 21600);
        double before = s[0].current;
        p.Wait(2);
        Assert.True(s[0].current < before);
        Assert.DoesNotContain("Difficulty", p.Text);
    }

    [Fact]
    public void ATutorialReadSlowlyMeetsNoEventAndAQuitInItKeepsFullNeeds()
    {
        var p = new Play(seed: 11);
        p.Wait(12);
        p.Type("Ann");
        // Waiting 12 seconds on every page with seed 11 must still end on the difficulty page.
        foreach (int page in new[] { 1, 2, 3 }) { p.Must("Next"); p.Wait(12); }
        Assert.Contains("Difficulty", p.Text);

        p = new Play(seed: 11);
        p.Wait(2);
        p.Type("Ann");
        p.Must("Next");
        p.Quit();
        p.Launch();
        var s = Play.C.player.states;
        Assert.InRange(s[0].current, 172800 - 20, 172800);
        Assert.InRange(s[1].current, 129600 - 20, 129600);
        Assert.InRange(s[2].current, 86400 - 20, 86400);
    }
}
