/*
 * Checks the game-over screen: saving coins and best score, choosing between the score object and
 * the best-score object, confetti, one analytics event, and which listeners receive events. Over
 * clears the host and builds the controllers again on each call, but the asset variables are
 * fields, so the best score carries over between calls. It seeds the variables, raises the
 * game-over event once and asserts one coin-change event and one "score" analytics event. The
 * continue test counts how often coins are saved across a continue.
 */
using StandIn;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using static ContinueTests;

public class GameOverTests : SceneTest
{
    IntVariable coins = Asset<IntVariable>(), best = Asset<IntVariable>(), round = Asset<IntVariable>(), points = Asset<IntVariable>();
    BoolVariable isNew = Asset<BoolVariable>();
    GameObject box, scoreObj, bestObj, confetti;

    void Over(int oldBest, int score)
    {
        // Clearing lets one test call Over twice on an empty scene while keeping best, isNew and
        // the other variables.
        Host.Clear();
        GameEvent over = Asset<GameEvent>(), changed = Asset<GameEvent>();
        int changes = 0;
        Host.Load(() =>
        {
            var go = new GameObject("Over", typeof(GameOverController), typeof(GameOverPlayerDataController), typeof(ConfettisController));
            box = Host.Child(go.transform, "Box", typeof(GameOverScoreContainerController));
            scoreObj = Host.Child(box.transform, "Score");
            bestObj = Host.Child(box.transform, "Best");
            confetti = Host.Child(go.transform, "Confetti");
            // Everything starts inactive, so activeSelf after the raise shows exactly what was
            // displayed.
            foreach (var o in new[] { scoreObj, bestObj, confetti, box }) o.SetActive(false);
            var data = go.GetComponent<GameOverPlayerDataController>();
            var c = go.GetComponent<ConfettisController>();
            var g = go.GetComponent<GameOverController>();
            Set(data, ("changedNbCoins", changed), ("isNewBestScore", isNew), ("nbCoins", coins), ("nbCoinsInGame", round),
                ("scoreInGame", points), ("bestScore", best));
            Set(box.GetComponent<GameOverScoreContainerController>(), ("isNewBestScore", isNew), ("scoreObject", scoreObj), ("bestScoreObject", bestObj));
            Set(c, ("isNewBestScore", isNew), ("effect", confetti));
            Set(g, ("container", box));
            // Save is registered first, so Display and the confetti read the isNew value that Save
            // has just written.
            On(go, over, data.Save, g.Display, c.DisplayIfNewBestScore);
            On(go, changed, () => changes++);
        });
        (isNew.Value, best.Value, points.Value) = (true, oldBest, score);
        AnalyticsEvent.Sent.Clear();
        Host.Frame();
        over.Raise();
        Assert.Equal((1, true), (changes, box.activeSelf));
        // Assert.Single fails unless exactly one analytics event was sent during this raise.
        var (name, sent) = Assert.Single(AnalyticsEvent.Sent);
        Assert.Equal(("score", score), (name, sent["score"]));
    }

    (int, bool, bool, bool, bool) Shown => (best.Value, isNew.Value, bestObj.activeSelf, confetti.activeSelf, scoreObj.activeSelf);

    [Fact]
    public void TheRoundsCollectedCoinsAreAddedOnceAlsoAfterAContinue()
    {
        // round is preset to 7, yet the totals below never include it.
        round.Value = 7;
        int changes = 0;
        GameObject over = null;
        var s = Play.Scene(Shape.CUBE, g =>
        {
            var go = over = new GameObject("Over", typeof(GameOverPlayerDataController), typeof(GameOverButtonAdController));
            var adDone = Asset<GameEvent>();
            Set(go.GetComponent<GameOverPlayerDataController>(), ("changedNbCoins", g.changedNbCoins), ("isNewBestScore", isNew),
                ("nbCoins", g.nbCoins), ("nbCoinsInGame", round), ("scoreInGame", g.score), ("bestScore", g.bestScore));
            Set(go.GetComponent<GameOverButtonAdController>(), ("continueAfterAd", adDone));
            On(go, g.displayGameOver, go.GetComponent<GameOverPlayerDataController>().Save);
            On(go, adDone, g.continueMenu.GetComponent<ContinueController>().ContinueAfterAd);
            On(go, g.changedNbCoins, () => changes++);
        });
        s.nbCoins.Value = 20;
        void Collect(CoinController.CoinType type)
        {
            var coin = UnityEngine.Object.Instantiate(CoinKit.Prefab()).GetComponent<CoinController>();
            coin.Init(type);
            s.ShapeObject.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
        }
        Collect(CoinController.CoinType.GOLD);
        Collect(CoinController.CoinType.BRONZE);
        // The first fail only opens the continue menu, so nothing is saved yet.
        s.PlayerController.Fail();
        Host.Run(1f);
        s.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Host.Run(1f);
        Collect(CoinController.CoinType.SILVER);
        s.PlayerController.Fail();
        Host.Run(1f);
        // One save after the second fail: 20 plus gold, bronze and silver gives 26, with one
        // coin-change event.
        Assert.Equal((26, 1), (s.nbCoins.Value, changes));
        over.GetComponent<GameOverButtonAdController>().OnAdFinished();
        Host.Run(1f);
        Collect(CoinController.CoinType.GOLD);
        s.PlayerController.Fail();
        Host.Run(1f);
        // After continuing from the game-over ad, only the new gold is added: 26 + 3 = 29, and
        // changes reaches 2.
        Assert.Equal((29, 2), (s.nbCoins.Value, changes));
    }

    [Fact]
    public void OnlyAStrictlyHigherScoreIsARecord()
    {
        Over(50, 80);
        // 80 beats 50, so best becomes 80 and the best object and confetti show instead of the
        // score object.
        Assert.Equal((80, true, true, true, false), Shown);
        Over(80, 80);
        // An equal score of 80 is not a record, so only the score object shows.
        Assert.Equal((80, false, false, false, true), Shown);
    }

    [Fact]
    public void EventsReachEnabledListenersOnly()
    {
        var e = Asset<GameEvent>();
        var b = Asset<GameEventBool>();
        GameObject on = null, off = null;
        int n = 0;
        bool got = false;
        Host.Load(() =>
        {
            on = new GameObject("On", typeof(GameEventBoolListener), typeof(GameEventRaiser));
            off = new GameObject("Off");
            off.SetActive(false);
            Set(on.GetComponent<GameEventRaiser>(), ("eventToRaise", e));
            On(on, e, () => n += 1);
            // The listener on the inactive object adds 10, so the total tells which listeners ran.
            On(off, e, () => n += 10);
            on.GetComponent<GameEventBoolListener>().Event = b;
            on.GetComponent<GameEventBoolListener>().AddListenerResponse(v => got = v);
        });
        var raiser = on.GetComponent<GameEventRaiser>();
        raiser.Raise();
        Assert.Equal(1, n);
        off.SetActive(true);
        raiser.Raise();
        // Once the object is active, both listeners respond: 1 + 1 + 10 = 12.
        Assert.Equal(12, n);
        b.Raise(true);
        Assert.True(got && b.value);
        on.SetActive(false);
        raiser.Raise();
        // A raiser on an inactive object still raises, but only the active listener responds: 12 +
        // 10 = 22.
        Assert.Equal(22, n);
    }
}
