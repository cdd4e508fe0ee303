using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void FirstRunShowsTheIntroAndTheItemPanel()
    {
        Assert.Contains("IntroDialog opened", FirstScreen);
        Assert.Contains(FirstScreen, line => line.StartsWith("[ItemPrefab#0/"));
        Assert.False(Data.FirstRun);
    }
}
