using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void FirstRunShowsTheIntroAndTheItemPanel()
    {
        Assert.Contains("IntroDialog opened", FirstScreen);
        Assert.Contains(FirstScreen, line => line.StartsWith("[ItemPrefab#0/"));
        // The first start clears FirstRun, so a later start skips the intro.
        Assert.False(Data.FirstRun);

        // the boot loads the game once, and leaves no load waiting before the next
        AsyncOperation load = SceneManager.LoadSceneAsync("Game");
        Play("wait 0.1");
        Assert.True(load.isDone);
    }
}
