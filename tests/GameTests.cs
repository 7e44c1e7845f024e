using Xunit;

public class GameTests
{
    [Fact]
    public void StartScreenShowsTheCoinsAndTheSelectedBall()
    {
        string screen = Play.Launch();
        Assert.Contains("start: [Start]", screen);
        Assert.Contains("coins: 2000", screen);
        Assert.Contains("ball 0 skin 0 z 0 at 270°", screen);
    }
}
