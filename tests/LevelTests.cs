using StandIn;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void LevelRisesEveryThreeSeconds()
    {
        var level = Asset<IntVariable>();
        var game = new GameObject("Game", typeof(GameController));
        Host.Set(game.GetComponent<GameController>(), "levelVariable", level);
        var levels = Listen<int>(GameController.Identifier + GameController.Event.CHANGE_LEVEL);

        Host.Run(2.9f);
        Assert.Equal(0, level.Value);
        Host.Run(0.1f);
        Assert.Equal(1, level.Value);
        Assert.Equal(new[] { 1 }, levels);
    }
}
