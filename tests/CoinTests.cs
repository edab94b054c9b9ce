/*
 * Builds a coin prefab and a coin spawner in code, then drives time through Host to check how
 * coins are collected and how much each is worth. CoinKit.Prefab gives a CoinController a hidden
 * second renderer, hidden sparkles, a fading-text prefab and one definition per material. Spawner
 * puts that coin into a two-position pattern that a Spawner emits every second, and passes it a
 * score variable. The first test collects a spawned coin by sending OnTriggerEnter to the shape.
 * The second raises the score and dispatches ultimates on the Unibus, then checks value, material
 * and doubling.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnibusEvent;
using UnityEngine;
using Xunit;
using Type = CoinController.CoinType;

public static class CoinKit
{
    /// <summary>
    /// Definition i pairs CoinType i with Materials[i], so tests can match a coin's material by
    /// reference against Materials[worth - 1].
    /// </summary>
    public static readonly Material[] Materials = { new Material(), new Material(), new Material() };

    /// <summary>A coin prefab: a second object for doubling, then sparkles, both off.</summary>
    public static GameObject Prefab()
    {
        var coin = Host.Prefab("Coin", typeof(CoinController), typeof(BoxCollider), typeof(Renderer));
        var controller = coin.GetComponent<CoinController>();
        // The second object is the child at index 0 and starts inactive, so its activeSelf shows
        // whether an ultimate doubled the coin.
        controller.second = Host.Child(coin.transform, "Second", typeof(Renderer));
        controller.second.SetActive(false);
        // Sparkles become child index 1, which the tier test reads through GetChild(1).
        var sparkles = Host.Child(coin.transform, "Sparkles");
        sparkles.SetActive(false);
        Host.Set(controller, "sparklesEffect", sparkles);
        // Seen sits on the text prefab, so CoinKit.Seen.Last reaches the fading text that a
        // collected coin creates.
        controller.prefabFadingText = Host.Prefab("Text", typeof(FadingTextController), typeof(TextMeshPro), typeof(Seen));
        controller.coinDefinitions = Enumerable.Range(0, 3).Select(i => new CoinController.CoinDefinition { type = (Type)i, material = Materials[i] }).ToList();
        return coin;
    }

    public class Seen : MonoBehaviour
    {
        public static GameObject Last;
        /// <summary>
        /// Awake overwrites Last on every instance, so only the most recently created object is
        /// kept.
        /// </summary>
        void Awake() => Last = gameObject;
    }
}

public class CoinTests : SceneTest
{
    static GameObject Spawner(IntVariable score)
    {
        var pattern = Host.Prefab("Pattern", typeof(PatternCoinController));
        // The test compares spawned coins' localPosition against these two points, in this order.
        pattern.GetComponent<PatternCoinController>().coinPositions = new List<Vector3> { new Vector3(0, 1, 0), new Vector3(0, 1, 5) };
        Host.Set(pattern.GetComponent<PatternCoinController>(), "coinPrefab", CoinKit.Prefab());
        var spawner = new GameObject("Coin spawner", typeof(Spawner), typeof(SpawnerCoinController));
        spawner.GetComponent<Spawner>().prefabs = new List<GameObject> { pattern };
        // With an interval of 1, each Host.Run(1f) yields one new pattern, and Next in the tier
        // test picks its coin with Last().
        spawner.GetComponent<Spawner>().interval = 1;
        Host.Set(spawner.GetComponent<SpawnerCoinController>(), "scoreInGame", score);
        return spawner;
    }

    [Fact]
    public void TouchingASpawnedCoinCollectsIt()
    {
        GameObject spawner = null, sound = null;
        var scene = Play.Scene(Shape.CUBE, s =>
        {
            spawner = Spawner(s.score);
            sound = new GameObject("Sound", typeof(SoundFXCoinController));
            var clip = new AudioClip { length = 0.5f };
            sound.GetComponent<SoundFX>().soundDefinitions = new List<SoundFX.SoundFXDefinition> { new SoundFX.SoundFXDefinition { type = SoundFX.Sound.GET_COIN, clip = clip } };
        });
        var got = Listen<int>(ShapeController.Identifier + ShapeController.Event.GET_COIN);
        // A score of 1500 falls in the 1001 to 2000 band, so the spawned coins are worth 2, and
        // the GET_COIN listener receives [2].
        scene.score.Value = 1500;
        Host.Run(1f);
        var coins = spawner.GetComponentsInChildren<CoinController>();
        Assert.Equal(new[] { new Vector3(0, 1, 0), new Vector3(0, 1, 5) }, coins.Select(c => c.transform.localPosition));

        // coins[1] is the coin at (0, 1, 5); coins[0] must survive, which shows that only the
        // touched coin is destroyed.
        scene.ShapeObject.SendMessage("OnTriggerEnter", coins[1].GetComponent<Collider>());
        Assert.Equal(new[] { 2 }, got);
        var text = CoinKit.Seen.Last;
        Assert.Equal("+2", text.GetComponent<TextMeshPro>().text);
        Assert.Equal(coins[1].transform.position, text.transform.position);
        Assert.Equal(0.5f, sound.GetComponent<AudioSource>().clip.length);
        // The touched coin is gone only after one more frame, not right after the trigger.
        Host.Frame();
        Assert.False(coins[1]);
        Assert.True(coins[0]);
        Host.Run(1f);
        Assert.False(text);
        // The clip lasts 0.5 s, so by the end of the extra second its AudioSource has been removed
        // again.
        Assert.Null(sound.GetComponent<AudioSource>());
    }

    [Fact]
    public void SpawnedCoinsTakeTheirTierFromScoreAndUltimates()
    {
        var score = Asset<IntVariable>();
        GameObject spawner = null;
        Host.Load(() => spawner = Spawner(score));
        Host.Frame();
        CoinController Next(int value)
        {
            score.Value = value;
            Host.Run(1f);
            return spawner.GetComponentsInChildren<CoinController>().Last();
        }
        // Bands traced: 1000 gives worth 1, 1001 and 2000 give 2, 2001 gives 3; only worth 3 turns
        // on the sparkles child.
        foreach (var (value, worth) in new[] { (1000, 1), (1001, 2), (2000, 2), (2001, 3) })
        {
            var coin = Next(value);
            Assert.Equal(worth, coin.GetValue());
            Assert.Same(CoinKit.Materials[worth - 1], coin.GetComponent<Renderer>().sharedMaterial);
            Assert.Equal(worth == 3, coin.transform.GetChild(1).gameObject.activeSelf);
        }

        // The first CoinController in the hierarchy comes from the first pattern, spawned at score
        // 1000 with worth 1.
        var old = spawner.GetComponentInChildren<CoinController>();
        Unibus.Dispatch(Play.Do, Shape.PYRAMID);
        Assert.Equal(2, old.GetValue());
        // After PYRAMID the old coin reads 2, and its second renderer carries the worth-1
        // material.
        Assert.Same(CoinKit.Materials[0], old.second.GetComponent<Renderer>().sharedMaterial);
        Assert.Equal(4, Next(1500).GetValue());
        Unibus.Dispatch(Play.Do, Shape.STAR);
        // With both PYRAMID and STAR running, a score of 0 (worth 1) gives 6.
        Assert.Equal(6, Next(0).GetValue());
        Unibus.Dispatch(Play.End, new ShapeEndUltimateEvent(Shape.PYRAMID, true));
        Unibus.Dispatch(Play.End, new ShapeEndUltimateEvent(Shape.STAR, true));
        // Ending both ultimates returns existing coins to their own worth and hides the second
        // object again.
        Assert.Equal(1, old.GetValue());
        Assert.False(old.second.activeSelf);
        Assert.Equal(1, Next(0).GetValue());
    }
}
