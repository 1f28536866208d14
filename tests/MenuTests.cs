using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartOpensMapZeroOnlyAndShowsTheMainMenu()
    {
        GameScene.Start();
        Assert.Equal("map_0#0#0#1#1", PlayerPrefs.GetString("MAP_DATA_000"));
        Assert.Equal("map_1#0#0#0#0", PlayerPrefs.GetString("MAP_DATA_001"));
        Assert.Equal(1, PlayerPrefs.GetInt("VERSION"));
        Assert.Equal(1, PlayerPrefs.GetInt("INITED"));
        GameScene.NoErrors();
    }
}
