/*
 * Checks the obstacle spawner in the game scene and a border spawner on its own, collecting
 * spawned objects through AddListenerSpawned.
 */
using System.Collections.Generic;
using StandIn;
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
        // Three seconds produce exactly one row, parented to the spawner and built for the cube.
        Host.Run(3f);
        ObstacleTests.AssertRow(Assert.Single(rows), Shape.CUBE);
        Assert.Equal(scene.spawner.transform, rows[0].transform.parent);

        // After a metamorph to sphere, the next row's way through is a sphere wall.
        scene.ShapeObject.GetComponent<ShapeController>().Metamorph();
        Host.Run(3f);
        ObstacleTests.AssertRow(rows[1], Shape.SPHERE);

        scene.PlayerController.Fail();
        // No row spawns during the six seconds after a fail, and one follows within three seconds
        // of continuing.
        Host.Run(6f);
        Assert.Equal(2, rows.Count);
        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Host.Run(3f);
        Assert.Equal(3, rows.Count);
    }

    [Fact]
    public void BordersTakeTheirSpawnersSide()
    {
        var copies = new List<GameObject>();
        Host.Load(() =>
        {
            var spawner = new GameObject("Border", typeof(Spawner), typeof(SpawnerBorderController));
            spawner.GetComponent<Spawner>().prefabs = new List<GameObject> { Host.Prefab("Tree", typeof(Rigidbody)) };
            spawner.GetComponent<Spawner>().AddListenerSpawned(copies.Add);
            // The spawner's isLeft is passed on to the BorderElementController of each element it
            // spawns.
            spawner.GetComponent<SpawnerBorderController>().isLeft = true;
        });
        Host.Run(2f);
        Assert.True(Assert.Single(copies).GetComponent<BorderElementController>().IsLeft);
    }
}
