using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashShowsItsLogosThenLoadsTheGameScene()
    {
        var drawn = new HashSet<string>();
        for (int frame = 0; frame < 90 && Application.loadedLevelName == "splash"; frame++)
        {
            drawn.UnionWith(GUI.Drawn);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            Run("wait 0.033");
        }
        Assert.Contains("logo_company", drawn);
        Assert.Contains("logo_game", drawn);
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Null(Object.FindObjectOfType<LogoGUI>());
    }
}
