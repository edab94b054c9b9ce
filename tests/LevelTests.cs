/*
 * Drives GameController's level timer, GameScoreController and MeterIndicatorController with Host
 * time and Unibus messages. Level rises every 3 seconds and stops at 40. The sphere ultimate ramps
 * it down to 1, the star ramps it up to 60, and a fail drops it to 0; after each, the level comes
 * back to the saved level plus the levels gained. Game builds a fresh controller that shares the
 * level field and records each CHANGE_LEVEL payload. The score tests read how fast the score grows
 * at a given level, the gap events, and the meter's rounded text.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnibusEvent;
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
        // The first rise happens exactly at 3 s, not at 2.9 s.
        Host.Run(0.1f);
        Assert.Equal(1, level.Value);
        Assert.Equal(new[] { 1 }, levels);
    }

    IntVariable level = Asset<IntVariable>();
    List<int> levels;
    static readonly string Fail = PlayerController.Identifier + PlayerController.Event.FAIL,
        Continue = ContinueController.Identifier + ContinueController.Event.CONTINUE;

    /// <summary>
    /// The CHANGE_LEVEL listener is set up before time runs, so levels holds every change from the
    /// start.
    /// </summary>
    void Game(float seconds)
    {
        Host.Set(new GameObject("Game", typeof(GameController)).GetComponent<GameController>(), "levelVariable", level);
        levels = Listen<int>(GameController.Identifier + GameController.Event.CHANGE_LEVEL);
        Host.Run(seconds);
    }

    static void Ultimate(Shape shape) => Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape);
    static void End(Shape shape) => Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, new ShapeEndUltimateEvent(shape, true));

    [Fact]
    public void LevelStopsAtFortyEvenAfterAStar()
    {
        Game(126);
        // 126 s would be 42 periods, but only 1 to 40 are emitted.
        Assert.Equal(Enumerable.Range(1, 40), levels);
        Ultimate(Shape.STAR);
        Host.Run(8.6f);
        End(Shape.STAR);
        Host.Run(6);
        // Even after a star ramp, the level is back at the cap of 40.
        Assert.Equal(40, level.Value);
    }

    [Fact]
    public void SphereRampsDownToOneThenUpToSavedPlusGainedLevels()
    {
        Game(9);
        Ultimate(Shape.SPHERE);
        Host.Run(0.3125f);
        // From level 3, the sphere reaches 1 within 0.3125 s (3, 2, 1).
        Assert.Equal(1, level.Value);
        Host.Run(11.6875f);
        End(Shape.SPHERE);
        Host.Run(0.5625f);
        // After the sphere ends, the level climbs 2, 3, 4, 5 within 0.5625 s, then normal rises
        // resume with 6.
        Assert.Equal(5, level.Value);
        Host.Run(3.25f);
        Assert.Equal(new[] { 1, 2, 3, 2, 1, 2, 3, 4, 5, 6 }, levels);
    }

    [Fact]
    public void StarRampsUpToSixtyThenJumpsBackToSavedPlusGainedLevels()
    {
        Game(3);
        Ultimate(Shape.STAR);
        Host.Run(2);
        // From level 1, the star climbs through every level to 60 within 2 s.
        Assert.Equal(60, level.Value);
        Host.Run(6.6f);
        End(Shape.STAR);
        // Ending the star jumps straight to 5 with no ramp, so the list shows 60 followed by 5.
        Assert.Equal(5, level.Value);
        Host.Run(3);
        Assert.Equal(Enumerable.Range(1, 60).Concat(new[] { 5, 6 }), levels);
    }

    [Fact]
    public void FailDropsToZeroAndContinueRampsBackToTheSavedLevel()
    {
        Game(12);
        Unibus.DispatchTag(Fail);
        Host.Run(0.5f);
        // A second fail still dispatches 0, which is why levels holds 0 twice.
        Unibus.DispatchTag(Fail);
        Host.Run(3);
        Assert.Equal(0, level.Value);
        Unibus.DispatchTag(Continue);
        Host.Run(0.46875f);
        Assert.Equal(0, level.Value);
        Host.Run(1.03125f);
        // After continue the level stays 0 for 0.46875 s, then ramps 1 to 4 by 1.5 s.
        Assert.Equal(4, level.Value);
        Host.Run(4);
        Assert.Equal(new[] { 1, 2, 3, 4, 0, 0, 1, 2, 3, 4, 5 }, levels);
    }

    [Fact]
    public void ContinueAfterAFailAtLevelZeroStartsAgainFromOne()
    {
        Game(1);
        Unibus.DispatchTag(Fail);
        Unibus.DispatchTag(Continue);
        Host.Run(7);
        // With no saved level, continue restarts the normal climb: 0, then 1, 2, 3 within 7 s.
        Assert.Equal(new[] { 0, 1, 2, 3 }, levels);
    }

    [Fact]
    public void FailDuringSphereContinuesToTheLevelBeforeItPlusGained()
    {
        Game(9);
        Ultimate(Shape.SPHERE);
        Host.Run(6);
        Unibus.DispatchTag(Fail);
        End(Shape.SPHERE);
        Host.Run(1);
        Assert.Equal(0, level.Value);
        Unibus.DispatchTag(Continue);
        Host.Run(3);
        // A fail during the sphere, with the end arriving afterwards, still continues back to 4.
        Assert.Equal(4, level.Value);
    }

    IntVariable score = Asset<IntVariable>();

    [Fact]
    public void ScoreRunsWithTheGameStopsOnFailAndResumesOnContinue()
    {
        var scene = new GameScene();
        Host.Load(scene.Build);
        Host.Run(2);
        // In the full scene, 2 s of play gives a score of 9.
        Assert.Equal(9, scene.score.Value);
        scene.PlayerController.Fail();
        Host.Run(1);
        int stopped = scene.score.Value;
        Host.Run(2);
        Assert.Equal(stopped, scene.score.Value);
        // Continuing after an ad starts the score again after the fail had frozen it.
        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Host.Run(1);
        Assert.True(scene.score.Value > stopped);
    }

    int PerSecond(int level)
    {
        // The level is set through the bus; the first second settles the speed before the second
        // one is measured.
        Unibus.Dispatch(GameController.Identifier + GameController.Event.CHANGE_LEVEL, level);
        Host.Run(1);
        int before = score.Value;
        Host.Run(1);
        return score.Value - before;
    }

    [Fact]
    public void ScoreSpeedFollowsTheLevelAndGapsComeEvery100ThenEvery500()
    {
        var gap = Asset<GameEvent>();
        int gaps = 0;
        Host.Load(() =>
        {
            var game = new GameObject("Game", typeof(GameScoreController), typeof(GameEventListener));
            Host.Set(game.GetComponent<GameScoreController>(), "scoreInGame", score);
            Host.Set(game.GetComponent<GameScoreController>(), "newScoreGap", gap);
            game.GetComponent<GameEventListener>().Event = gap;
            game.GetComponent<GameEventListener>().AddListenerResponse(() => gaps++);
        });
        Host.Frame();
        // Level 0 gives 8 per second, level 20 gives 16 and level 60 gives 32.
        Assert.Equal(new[] { 8, 16, 32 }, new[] { 0, 20, 60 }.Select(PerSecond));
        while (score.Value < 1500) Host.Frame();
        // Gaps every 100 up to 1000 make 10, and 1500 adds one more, so 11.
        Assert.Equal(11, gaps);
    }

    string Meter(int value)
    {
        score.Value = value;
        // A new meter is built on each call and reads the score in its first frame.
        var meter = new GameObject("Meter", typeof(MeterIndicatorController));
        Host.Set(meter.GetComponent<MeterIndicatorController>(), "scoreInGame", score);
        var text = Host.Child(meter.transform, "Text", typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        Host.Frame();
        return text.text;
    }

    [Fact]
    public void MeterShowsScoreRoundedTo100Then500()
    {
        Assert.Equal("700m", Meter(740));
        // 740 shows "700m"; above 1000 the step is 500, and 1260 shows "1500m".
        Assert.Equal("1500m", Meter(1260));
    }
}
