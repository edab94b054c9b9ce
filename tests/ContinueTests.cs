/*
 * Builds a full GameScene plus an "Ads" object that connects ad display, the watch, loading and
 * no-internet containers and a game-over container to game events, then walks the continue flow.
 * Each test fails the player and waits for the continue menu. It then continues after an ad, lets
 * the countdown expire, or cancels, and checks lane, score, spawned groups and how often game over
 * was displayed. Build takes an optional action that runs inside the same load, so a test can add
 * extra wiring before the first frame.
 */
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ContinueTests : SceneTest
{
    GameScene s = new GameScene();
    WatchContainerController watch;
    GameObject loading, noNet, over;
    int overs;

    /// <summary>
    /// Every test starts online; the first test turns the connection off only for one OnWatch call.
    /// </summary>
    public ContinueTests() => Host.SetConnected(true);

    ContinueController Menu => s.continueMenu.GetComponent<ContinueController>();
    /// <summary>
    /// The menu counts as shown when its first child is active, not the menu object itself.
    /// </summary>
    bool Shown => s.continueMenu.transform.GetChild(0).gameObject.activeSelf;
    bool Failed => s.PlayerController.CurrentAnimator.GetBool("fail");
    int Groups => s.spawner.transform.childCount;

    /// <summary>
    /// Each call adds a separate listener component, and its responses run in the order they are
    /// passed.
    /// </summary>
    internal static void On(GameObject o, GameEvent e, params UnityAction[] responses)
    {
        var l = o.AddComponent<GameEventListener>();
        l.Event = e;
        foreach (var r in responses) l.AddListenerResponse(r);
    }

    internal static void Set(object o, params (string, object)[] fields)
    {
        foreach (var (f, v) in fields) Host.Set(o, f, v);
    }

    GameObject Off(GameObject parent)
    {
        // Returns an inactive child, so a later activeSelf of true proves that a controller opened
        // it.
        var c = Host.Child(parent.transform, "C");
        c.SetActive(false);
        return c;
    }

    void Build(System.Action more = null)
    {
        Host.Load(() =>
        {
            s.Build();
            var o = new GameObject("Ads", typeof(AdsController), typeof(WatchContainerController), typeof(GameOverController), typeof(GameOverButtonAdController));
            var adDone = Asset<GameEvent>();
            var ads = o.GetComponent<AdsController>();
            Set(ads, ("triggerOnAdFinished", adDone));
            On(o, s.watchAd, ads.ShowAd);
            On(o, adDone, Menu.ContinueAfterAd);
            Set(o.GetComponent<GameOverButtonAdController>(), ("continueAfterAd", adDone));
            watch = o.GetComponent<WatchContainerController>();
            Set(watch, ("watchContainer", Host.Child(o.transform, "W")), ("loadingContainer", loading = Off(o)),
                ("noInternetContainer", noNet = Off(o)), ("watchAd", s.watchAd));
            var g = o.GetComponent<GameOverController>();
            Set(g, ("container", over = Off(o)));
            // overs is incremented before Display on every raise of displayGameOver, so it counts
            // game-over displays.
            On(o, s.displayGameOver, () => { overs++; g.Display(); });
            more?.Invoke();
        });
        Host.Frame();
    }

    /// <summary>
    /// Presses at one screen point for a single frame, releases, then gives the move half a second.
    /// </summary>
    static void Tap()
    {
        Host.Press(1000, 900);
        Host.Frame();
        Host.Release(1000, 900);
        Host.Run(0.5f);
    }

    [Fact]
    public void WallFailThenAdContinuesTheRun()
    {
        // Seeding makes the spawned walls repeat, so the first non-CUBE wall always exists after
        // 6.1 s.
        UnityEngine.Random.InitState(1);
        Build();
        Host.Run(6.1f);
        s.Touch(s.spawner.GetComponentsInChildren<WallController>().First(w => w.shape != Shape.CUBE).GetComponent<ObstacleController>());
        Assert.Equal((true, 0), (Failed, s.level.Value));
        Host.Run(0.5f);
        int score = s.score.Value;
        Assert.False(Shown);
        // The menu is still hidden 0.5 s after the fail and open by 0.65 s.
        Host.Run(0.15f);
        Assert.True(Shown);
        Tap();
        // After the tap, the lane is 1, the score has not moved and two groups are still spawned.
        Assert.Equal((1, score, 2), (s.Lane, s.score.Value, Groups));

        Host.SetConnected(false);
        watch.OnWatch();
        Host.Frame();
        Host.SetConnected(true);
        // Offline, OnWatch shows the no-internet container instead of loading and leaves the menu
        // open.
        Assert.Equal((true, false, true), (noNet.activeSelf, loading.activeSelf, Shown));
        Host.Run(7 - 2 * Host.FrameLength);
        watch.OnWatch();
        Host.Frame();
        // The second OnWatch, online, plays the ad and closes the menu, hides loading and clears
        // the fail flag within one frame.
        Assert.False(Shown || loading.activeSelf || Failed);
        Host.Run(0.2f);
        Assert.Equal(2, Groups);
        Host.Run(0.2f);
        // The two groups remain for 0.2 s after the continue and are cleared by 0.4 s.
        Assert.Equal(0, Groups);
        Tap();
        Assert.Equal(2, s.Lane);
        Host.Run(0.7f);
        Assert.Equal((2, true), (s.level.Value, s.score.Value > score + 10));
        Host.Run(1.5f);
        // overs stays 0 because the run continued and never reached game over.
        Assert.Equal((1, 0), (Groups, overs));
    }

    [Fact]
    public void CountdownCancelsInRealTimeUnlessStopped()
    {
        TimerAdController a = null;
        TMP_Text text = null;
        Build(() =>
        {
            var cancel = Asset<GameEvent>();
            On(s.continueMenu, cancel, Menu.Cancel);
            // Two timers share one cancel event; a and text keep only the second timer.
            for (int i = 0; i < 2; i++)
            {
                a = new GameObject("Timer", typeof(TimerAdController)).GetComponent<TimerAdController>();
                Set(a, ("textMesh", text = Host.Child(a.transform, "T", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>()), ("continueCancel", cancel));
            }
        });
        // With timeScale at 0 the countdown still advances, so it runs on real time.
        Time.timeScale = 0;
        Menu.Display();
        Assert.Equal("5", text.text);
        Host.Run(1);
        Assert.Equal("4", text.text);
        Host.Run(3.9f);
        a.Stop();
        Assert.Equal(("1", 0), (text.text, overs));
        Host.Run(0.1f);
        // Stopping one timer does not stop the other, which raises cancel at 5 s and brings up
        // game over.
        Assert.Equal((1, false, true), (overs, Shown, over.activeSelf));
    }

    [Fact]
    public void CancelOrSecondFailGoesToGameOver()
    {
        Build();
        s.PlayerController.Fail();
        Host.Run(1.2f);
        Assert.Equal((true, 0), (Shown, overs));
        Menu.Cancel();
        Assert.Equal((false, true), (Shown, over.activeSelf));
        // Finishing the game-over ad keeps the container visible for at least 0.45 s and hides it
        // by 0.55 s.
        watch.GetComponent<GameOverButtonAdController>().OnAdFinished();
        Host.Run(0.45f);
        Assert.True(over.activeSelf);
        Host.Run(0.1f);
        Assert.False(over.activeSelf);
        s.PlayerController.Fail();
        // The second fail goes straight to game over, and the continue menu does not reopen.
        Assert.Equal(2, overs);
        Host.Run(1);
        Assert.False(Shown);
    }
}
