/*
 * Loads the scene with a pause controller, a resume button that closes the pause through an event
 * wired to Hide, and a retry button. It then checks the time scale, the delayed container and game
 * progress. Build is also set as Host's scene builder, so a reload runs it again, and the builds
 * counter shows how often the scene was built.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class PauseTests : SceneTest
{
    readonly GameScene scene = new GameScene();
    PauseController pause;
    GameObject container, resume, retry;
    int builds;

    void Build(int index)
    {
        builds++;
        scene.Build();
        pause = new GameObject("Pause", typeof(PauseController)).GetComponent<PauseController>();
        container = Host.Child(pause.transform, "Container");
        container.SetActive(false);
        Host.Set(pause, "container", container);
        var close = Asset<GameEvent>();
        var listener = new GameObject("Close", typeof(GameEventListener)).GetComponent<GameEventListener>();
        listener.Event = close;
        listener.AddListenerResponse(pause.Hide);
        resume = new GameObject("Resume", typeof(PauseResumeButtonController));
        Host.Set(resume.GetComponent<PauseResumeButtonController>(), "closePause", close);
        retry = new GameObject("Retry", typeof(PauseRetryButtonController));
    }

    void Play()
    {
        // Set before loading so that a reload triggered by retry rebuilds the same objects.
        Host.SceneBuilder = Build;
        Host.Load(() => Build(0));
        Host.Frame();
        // Two seconds of play leave the level at 0; it reaches 1 after about one more second of
        // running time.
        Host.Run(2);
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumed()
    {
        Play();
        pause.Display();
        pause.Display();
        // Time stops at once, but the container only appears after just under half a second plus
        // one frame, a delay that still elapses while the time scale is 0.
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.46875f);
        Assert.False(container.activeSelf);
        Host.Frame();
        Assert.True(container.activeSelf);
        int score = scene.score.Value;
        // Five paused seconds change neither the level nor the score.
        Host.Run(5);
        Assert.Equal(0, scene.level.Value);
        Assert.Equal(score, scene.score.Value);
        resume.GetComponent<PauseResumeButtonController>().DoAction();
        // Resume waits the same delay before restoring time scale 1 and hiding the container.
        Host.Run(0.46875f);
        Assert.Equal(0f, Time.timeScale);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(container.activeSelf);
        Assert.Equal(0, scene.level.Value);
        Host.Run(1);
        Assert.Equal(1, scene.level.Value);
    }

    [Fact]
    public void RetryReloadsTheSceneWithTimeRunning()
    {
        Play();
        var game = scene.game;
        pause.Display();
        retry.GetComponent<PauseRetryButtonController>().DoAction();
        Assert.Equal(2, builds);
        // Unity's overloaded == reports the old game object as null once the reload has destroyed
        // it.
        Assert.True(game == null);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(3);
        Assert.Equal(1, scene.level.Value);
    }
}
