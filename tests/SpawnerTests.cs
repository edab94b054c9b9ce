using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnibusEvent;
using UnityEngine;
using Xunit;

public class SpawnerTests : SceneTest
{
    [Fact]
    public void ObstacleSpawnerFillsRowsForTheShapeUntilFail()
    {
        var scene = ObstacleTests.Scene();
        var rows = new List<GameObject>();
        scene.spawner.GetComponent<Spawner>().AddListenerSpawned(rows.Add);
        Host.Run(3f);
        ObstacleTests.AssertRow(Assert.Single(rows), Shape.CUBE);
        Assert.Equal(scene.spawner.transform, rows[0].transform.parent);

        scene.ShapeObject.GetComponent<ShapeController>().Metamorph();
        Host.Run(3f);
        ObstacleTests.AssertRow(rows[1], Shape.SPHERE);

        scene.PlayerController.Fail();
        Host.Run(6f);
        Assert.Equal(2, rows.Count);
        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Host.Run(3f);
        Assert.Equal(3, rows.Count);
    }

    [Fact]
    public void CoinPatternsGetTheTierAndBordersTheirSide()
    {
        var score = Asset<IntVariable>();
        score.Value = 500;
        var materials = new[] { new Material(), new Material(), new Material() };
        var copies = new List<GameObject>();
        Host.Load(() =>
        {
            var coin = Host.Prefab("Coin", typeof(CoinController)).GetComponent<CoinController>();
            coin.coinDefinitions = Enumerable.Range(0, 3).Select(i =>
                new CoinController.CoinDefinition { type = (CoinController.CoinType)i, material = materials[i] }).ToList();
            coin.first = Host.Child(coin.transform, "First", typeof(Renderer));
            coin.second = Host.Child(coin.transform, "Second", typeof(Renderer));
            Host.Set(coin, "sparklesEffect", Host.Child(coin.transform, "Sparkles"));
            var pattern = Host.Prefab("Pattern", typeof(PatternCoinController), typeof(Rigidbody)).GetComponent<PatternCoinController>();
            pattern.coinPositions = new List<Vector3> { Vector3.zero, Vector3.up };
            Host.Set(pattern, "coinPrefab", coin.gameObject);
            var spawner = new GameObject("Coins", typeof(Spawner), typeof(SpawnerCoinController), typeof(SpawnerBorderController));
            spawner.GetComponent<Spawner>().prefabs = new List<GameObject> { pattern.gameObject };
            spawner.GetComponent<Spawner>().AddListenerSpawned(copies.Add);
            spawner.GetComponent<SpawnerBorderController>().isLeft = true;
            Host.Set(spawner.GetComponent<SpawnerCoinController>(), "scoreInGame", score);
        });
        Host.Run(2f);
        Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, Shape.STAR);
        Host.Run(2f);
        Host.Frame();

        Assert.Equal(2, copies.Count);
        for (int i = 0; i < 2; i++)
        {
            var coins = copies[i].GetComponentsInChildren<CoinController>();
            Assert.Equal(2, coins.Length);
            Assert.All(coins, c => Assert.Same(materials[2 * i], c.first.GetComponent<Renderer>().sharedMaterial));
            Assert.True(copies[i].GetComponent<BorderElementController>().IsLeft);
        }
    }
}
