/*
 * Play holds shared helpers: a scene with every skin 0 unlocked and a chosen starting shape, a way
 * to trigger an ultimate through its icon, and rows of given obstacles. UltimateTests adds a space
 * sky with scrolling stars and light-speed particles, then checks when each ultimate starts, what
 * it changes and how it ends. Ultimates wait for the shape's current jump to end, which the tests
 * force by sending EndJump to the model.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Obj = UnityEngine.Object;

public static class Play
{
    public static readonly string Do = ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE,
        End = ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, Fail = PlayerController.Identifier + PlayerController.Event.FAIL;

    /// <summary>The game's scene, every shape unlocked, the player starting as the given shape, after its first frame.</summary>
    public static GameScene Scene(Shape shape, Action<GameScene> more = null)
    {
        // Seeding first makes the scene's random choices repeatable.
        UnityEngine.Random.InitState(1);
        var data = new PlayerData();
        data.unlockedSkins.ForEach(u => { u.Unlock(0); u.Select(0); });
        // Saved before loading, so the scene reads player data in which every shape's skin 0 is
        // unlocked and selected.
        PlayerPrefs.SetString(GameScene.PlayerDataKey, data.ToString());
        var s = new GameScene();
        Host.Load(() =>
        {
            s.Build();
            if (shape != Shape.CUBE)
            {
                var cube = s.ShapeObject;
                // Unity defers Destroy to the end of the frame, so the cube is detached first and
                // no longer sits under the player next to the new shape.
                cube.transform.SetParent(null);
                Obj.Destroy(cube);
                Obj.Instantiate(s.shapePrefabs[shape]).transform.SetParent(s.player.transform, false);
                s.PlayerController.currentShape = shape;
            }
            more?.Invoke(s);
        });
        Host.Frame();
        return s;
    }

    public static GameObject Model(GameScene s) => s.ShapeObject.GetComponent<ShapeShifterController>().model;
    public static void EndJump(GameScene s) => Model(s).SendMessage("EndJump");
    public static void Ultimate() => new GameObject("Icon", typeof(UIClickableUltimateIconController)).GetComponent<UIClickableUltimateIconController>().DoUltimate();

    public static ObstacleController[] Row(params GameObject[] prefabs)
    {
        var row = new GameObject("Row");
        var slots = prefabs.Select(p => { var o = Obj.Instantiate(p); o.transform.SetParent(row.transform); return o.GetComponent<ObstacleController>(); }).ToArray();
        // One frame lets the new obstacles run their first update before tests touch them.
        Host.Frame();
        return slots;
    }
}

public class UltimateTests : SceneTest
{
    GameObject sky, particles;

    GameScene Scene(Shape shape, Action<GameScene> more = null) => Play.Scene(shape, s =>
    {
        sky = new GameObject("Sky", typeof(SpaceSkyController));
        Host.Child(sky.transform, "Stars", typeof(ScrollingTexture), typeof(Renderer));
        particles = Host.Child(new GameObject("Light", typeof(LightSpeedContainerController)).transform, "Particles");
        // The particles start off; of the tested ultimates, only the star's turns them on.
        particles.SetActive(false);
        more?.Invoke(s);
    });

    [Fact]
    public void CubeUltimateWaitsForJumpEndThenRockBreaksOneWall()
    {
        int broke = 0;
        var scene = Scene(Shape.CUBE, s =>
        {
            var listener = new GameObject("L", typeof(GameEventListener)).GetComponent<GameEventListener>();
            listener.Event = s.rockBrokeWall;
            listener.AddListenerResponse(() => broke++);
        });
        var dos = Listen<Shape>(Play.Do);
        var fails = Listen<int>(Play.Fail);
        var ends = Listen<ShapeEndUltimateEvent>(Play.End);
        var walls = Play.Row(scene.wallPrefabs[Shape.SPHERE], scene.wallPrefabs[Shape.STAR]);

        // The icon's request waits for EndJump, so no DO_ULTIMATE is dispatched before it; after
        // that, the cube's model is the rock.
        Play.Ultimate();
        Assert.Empty(dos);
        Play.EndJump(scene);
        Assert.Equal(new[] { Shape.CUBE }, dos);
        Assert.Equal("Rock(Clone)", Play.Model(scene).name);

        // The rock breaks the sphere wall: rockBrokeWall is raised once, the wall falls, no fail
        // occurs and the ultimate ends unnaturally. After 0.5 s the cube model is back.
        scene.Touch(walls[0]);
        Assert.Equal(1, broke);
        Assert.True(walls[0].GetComponent<Animator>().GetBool("fall"));
        Assert.Empty(fails);
        Assert.False(Assert.Single(ends).IsNatural);
        Host.Run(0.5f);
        Assert.Equal("CUBE 0(Clone)", Play.Model(scene).name);

        // With the ultimate over, the star wall fails the player and does not fall.
        scene.Touch(walls[1]);
        Assert.Single(fails);
        Assert.Equal(1, broke);
        Assert.False(walls[1].GetComponent<Animator>().GetBool("fall"));
    }

    [Fact]
    public void TimedUltimatesEndNaturallyOnTimeWithTheirEffects()
    {
        foreach (var (shape, time) in new[] { (Shape.SPHERE, 8f), (Shape.PYRAMID, 8f), (Shape.STAR, 8.6f) })
        {
            // Clearing the host on each pass lets one test run three fresh scenes.
            Host.Clear();
            var scene = Scene(shape);
            var coin = Obj.Instantiate(CoinKit.Prefab()).GetComponent<CoinController>();
            coin.Init(CoinController.CoinType.BRONZE);
            var stars = sky.GetComponentInChildren<ScrollingTexture>();
            var ends = Listen<ShapeEndUltimateEvent>(Play.End);
            bool star = shape == Shape.STAR;

            Host.Run(3f);
            Play.EndJump(scene);
            Play.Ultimate();
            // A second request while the ultimate runs produces no second end event.
            Play.Ultimate();
            // The pyramid doubles a bronze coin from 1 to 2; the star turns on the particles and
            // doubles the stars' scroll speed from 0.1 to 0.2.
            Assert.Equal(shape == Shape.PYRAMID ? 2 : 1, coin.GetValue());
            Assert.Equal(star, particles.activeSelf);
            Assert.Equal(star ? 0.2f : 0.1f, stars.scrollSpeed, 5);
            // The end arrives after more than the duration minus 0.04 s and by the duration plus
            // 0.03 s (8 s, or 8.6 s for the star), and it reverses every effect.
            Host.Run(time - 0.04f);
            Assert.Empty(ends);
            Host.Run(0.07f);
            var end = Assert.Single(ends);
            Assert.True(end.IsNatural);
            Assert.Equal(shape, end.Shape);
            Assert.Equal(1, coin.GetValue());
            Assert.False(particles.activeSelf);
            Assert.Equal(0.1f, stars.scrollSpeed, 5);
        }
    }

    [Fact]
    public void FailDropsTheQueuedUltimateAndStopsTheSkyUntilContinue()
    {
        var scene = Scene(Shape.CUBE);
        var dos = Listen<Shape>(Play.Do);
        var ends = Listen<ShapeEndUltimateEvent>(Play.End);
        var wall = Play.Row(scene.wallPrefabs[Shape.SPHERE])[0];
        var texture = sky.GetComponentInChildren<Renderer>().material;
        float Offset() => texture.mainTextureOffset.y;

        Play.Ultimate();
        float before = Offset();
        Host.Frame();
        // The sky's texture offset advances each frame while the game runs.
        Assert.True(Offset() > before);
        scene.Touch(wall);
        // The fail on the sphere wall comes before EndJump, so the queued ultimate is dropped and
        // neither DO nor END is dispatched.
        Play.EndJump(scene);
        Assert.Empty(dos);
        Assert.Empty(ends);
        before = Offset();
        Host.Run(1f);
        // After the fail the stars' texture offset stays still, and continuing makes it move
        // again.
        Assert.Equal(before, Offset());

        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Host.Frame();
        Assert.True(Offset() > before);
    }
}
