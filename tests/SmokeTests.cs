using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void TheSplashLeadsToTheMenu()
    {
        ToMenu();
        Assert.Contains("Coins: 500", Runner.Show());
        Assert.Empty(Errors);
    }
}
