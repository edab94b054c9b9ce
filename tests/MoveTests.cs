/*
 * Loads the game scene with an input controller, feeds it press-and-release pairs at a fixed
 * height, and checks the player's lane, its x position and the MOVE events heard on the bus.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class MoveTests : SceneTest
{
    readonly GameScene scene = new GameScene();
    List<int> moves;

    void Play()
    {
        Host.Load(() => { scene.Build(); new GameObject("Input", typeof(InputController)); });
        Host.Frame();
        // The probe is bound only after the first frame, so nothing dispatched while the scene
        // loads is counted.
        moves = Listen<int>(PlayerMoveController.Identifier + PlayerMoveController.Event.MOVE);
    }

    void Drag(float from, float to, float seconds = 0.1875f)
    {
        Host.Press(from, 960);
        Host.Frame();
        Host.Release(to, 960);
        Host.Frame();
        Host.Run(seconds);
    }

    float X => scene.player.transform.position.x;

    [Fact]
    public void TapsAndSwipesMoveOneLaneWithinTheThree()
    {
        Play();
        // A press and release five units apart at x 900 moves right. After 0.09375 s the player is
        // still between lanes, and one more frame puts it at x 2.5 in lane 2.
        Drag(900, 905, 0.09375f);
        Assert.InRange(X, 0.1f, 2.4f);
        Host.Frame();
        Assert.Equal(2.5f, X);
        // Already in lane 2, another move right leaves the lane unchanged and dispatches no MOVE,
        // so the final count is 3.
        Drag(900, 900);
        Assert.Equal(2, scene.Lane);
        Drag(700, 592);
        Assert.Equal(1, scene.Lane);
        Drag(100, 100);
        Assert.Equal(0, scene.Lane);
        Assert.Equal(3, moves.Count);
    }

    [Fact]
    public void NoMovesAfterFailUntilContinue()
    {
        Play();
        scene.PlayerController.Fail();
        Host.Run(1);
        Drag(900, 900);
        Drag(900, 700);
        Assert.Equal(1, scene.Lane);
        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Drag(900, 700);
        Assert.Equal(0, scene.Lane);
        Assert.Single(moves);
    }
}
