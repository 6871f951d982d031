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
        Assert.Equal("Bob", Play.Data.name);
        Assert.Equal(2, Play.Data.l);
        var s = Play.C.player.states;
        Assert.InRange(s[0].current, 43200 - 20, 43200);
        Assert.InRange(s[1].current, 32400 - 20, 32400);
        Assert.InRange(s[2].current, 21600 - 20, 21600);
        double before = s[0].current;
        p.Wait(2);
        Assert.True(s[0].current < before);
        Assert.DoesNotContain("Difficulty", p.Text);
    }
}
