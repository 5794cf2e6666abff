using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheSplashLoadsTheMainMenuAfterSixSeconds()
    {
        Program.Start();
        Engine.Run(5.9f);
        Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);

        Engine.Run(0.2f);

        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Assert.Contains("NewGame", Game.Screen);
    }
}
