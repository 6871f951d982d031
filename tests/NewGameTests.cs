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
}
