/*
 * Builds rows of obstacles, either from the scene's obstacle-row prefab or from chosen prefabs,
 * and checks how they are laid out and how the player's shape reacts when it touches them. Slots
 * maps each obstacle to the lane slots covered by its x scale and position, and AssertRow uses
 * that map to require a full, passable row. SpawnerTests reuses Scene and AssertRow. Seeding
 * Unity's random numbers makes generated layouts repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnibusEvent;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ObstacleTests : SceneTest
{
    /// <summary>
    /// Builds the scene inside Host.Load so a caller can add objects before the first frame runs,
    /// then advances one frame.
    /// </summary>
    internal static GameScene Scene(Action<GameScene> extra = null)
    {
        var scene = new GameScene();
        Host.Load(() => { scene.Build(); extra?.Invoke(scene); });
        Host.Frame();
        return scene;
    }

    /// <summary>
    /// Instantiates each prefab under the given row in argument order and returns their obstacle
    /// controllers in that same order, so tests can index them.
    /// </summary>
    internal static ObstacleController[] Row(GameObject row, params GameObject[] prefabs) => prefabs.Select(p =>
    {
        var o = UnityEngine.Object.Instantiate(p);
        o.transform.SetParent(row.transform);
        return o.GetComponent<ObstacleController>();
    }).ToArray();

    /// <summary>
    /// Attaches a listener object to the GameEvent so the action runs each time the event is
    /// raised.
    /// </summary>
    internal static void Respond(GameEvent e, UnityAction a)
    {
        var l = new GameObject("Listener", typeof(GameEventListener)).GetComponent<GameEventListener>();
        l.Event = e;
        l.Register();
        l.AddListenerResponse(a);
    }

    /// <summary>Each obstacle with every slot it covers.</summary>
    static IEnumerable<(ObstacleController o, int slot)> Slots(GameObject row)
    {
        float r = row.GetComponent<ObstaclesController>().radius;
        foreach (var o in row.GetComponentsInChildren<ObstacleController>())
        {
            float size = o.transform.localScale.x;
            // An obstacle of width size is centred on its position, so its first slot is half of
            // (size - 1) left of x / r. For example, size 3 at x = r gives 1 - 1 = 0 and slots 0,
            // 1, 2, while size 1 at x = 2r gives slot 2.
            int first = (int)Math.Round(o.transform.localPosition.x / r - (size - 1) / 2);
            for (int s = 0; s < size; s++) yield return (o, first + s);
        }
    }

    /// <summary>Slots 0-2 each hold one obstacle; the way through is the one wall of the shape or a triple
    /// metamorpher; no wall of a locked shape.</summary>
    internal static void AssertRow(GameObject row, Shape shape)
    {
        var slots = Slots(row).ToList();
        Assert.Equal(new[] { 0, 1, 2 }, slots.Select(s => s.slot).OrderBy(s => s));
        int own = slots.Count(s => s.o.GetComponent<WallController>()?.shape == shape);
        // When any obstacle spans all three slots, the row must hold no wall of the current shape;
        // otherwise it must hold exactly one.
        Assert.Equal(slots.Any(s => s.o.transform.localScale.x == 3) ? 0 : 1, own);
        // Only cube and sphere walls may appear, the shapes open in a fresh scene as the
        // locked-shapes test checks; obstacles that are not walls give null.
        Assert.All(slots, s => Assert.True(s.o.GetComponent<WallController>()?.shape is null or Shape.CUBE or Shape.SPHERE));
    }

    static GameObject NewRow(GameScene scene, bool inverted = false)
    {
        var row = UnityEngine.Object.Instantiate(scene.obstaclesPrefab);
        row.GetComponent<ObstaclesController>().Init(Shape.CUBE, false, inverted);
        return row;
    }

    [Fact]
    public void RowsFillEverySlotOnceWithAWayThrough()
    {
        var scene = Scene();
        foreach (var shape in new[] { Shape.CUBE, Shape.SPHERE })
            for (int seed = 0; seed < 100; seed++)
            {
                // Each seed fixes one layout, and odd seeds build inverted rows, so both variants
                // are checked for both shapes.
                UnityEngine.Random.InitState(seed);
                scene.currentShape.Value = shape;
                AssertRow(NewRow(scene, seed % 2 == 1), shape);
            }
    }

    [Fact]
    public void SpawnedRowsFollowTheUltimate()
    {
        UnityEngine.Random.InitState(3);
        // With an interval of one frame the spawner creates a row every frame, which yields many
        // rows in half a second.
        var scene = Scene(s => s.spawner.GetComponent<Spawner>().interval = Host.FrameLength);
        var rows = new List<GameObject>();
        scene.spawner.GetComponent<Spawner>().AddListenerSpawned(rows.Add);
        string tag = ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE;
        scene.currentShape.Value = Shape.STAR;
        Unibus.Dispatch(tag, Shape.STAR);
        Host.Run(0.5f);
        // While the star ultimate runs, each row is a single light-speed wall covering one slot,
        // and across all rows every slot from 0 to 2 is used.
        Assert.All(rows, r => Assert.Equal(ObstacleType.WALL_LIGHT_SPEED, Slots(r).Single().o.type));
        Assert.Equal(new[] { 0, 1, 2 }, rows.Select(r => Slots(r).Single().slot).Distinct().OrderBy(s => s));

        rows.Clear();
        // Switching to cube while the ultimate has not ended yields ordinary rows of three
        // separate obstacles, with no wider obstacle.
        scene.currentShape.Value = Shape.CUBE;
        Host.Run(0.5f);
        Assert.All(rows, r => { AssertRow(r, Shape.CUBE); Assert.Equal(3, Slots(r).Select(s => s.o).Distinct().Count()); });

        rows.Clear();
        // Once the ultimate ends naturally, at least one row again has fewer than three distinct
        // obstacles, meaning an obstacle spanning several slots is back.
        Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, new ShapeEndUltimateEvent(Shape.STAR, true));
        Host.Run(0.5f);
        Assert.Contains(rows, r => Slots(r).Select(s => s.o).Distinct().Count() < 3);
    }

    [Fact]
    public void LockedShapesAreLeftOut()
    {
        var scene = Scene();
        // A fresh scene offers only cube and sphere; unlocking pyramid skin 0 adds pyramid walls
        // to the next row built.
        Assert.Equal(new[] { Shape.CUBE, Shape.SPHERE }, scene.PlayerController.playerPrefabs.Select(d => d.shape));
        scene.unlockedSkins.Unlock(Shape.PYRAMID, 0);
        Assert.Equal(new[] { Shape.CUBE, Shape.SPHERE, Shape.PYRAMID },
            NewRow(scene).GetComponent<ObstaclesController>().wallPrefabs.Select(d => d.shape));
        scene.currentShape.Value = Shape.STAR;
        // Building a row while the current shape is the locked star throws
        // ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => NewRow(scene));
    }

    [Fact]
    public void ShapeJumpsPassesItsWallInvertsAndFailsOnAnother()
    {
        var scene = Scene();
        // The slots are a cube wall, a sphere wall, a metamorpher and an inverter. The player
        // starts as cube, so the sphere wall is the foreign one.
        var row = Row(new GameObject("Row"), scene.wallPrefabs[Shape.CUBE], scene.wallPrefabs[Shape.SPHERE], scene.metamorpherPrefab,
            scene.obstaclesPrefab.GetComponent<ObstaclesController>().inverterPrefab);
        var jumper = Host.Child(row[0].transform, "Jumper", typeof(BoxCollider));
        jumper.tag = "Jumper";
        var done = new GameObject("Done", typeof(BoxCollider)) { tag = "ObstacleDone" };
        Host.Frame();
        var jumps = Listen<int>(ShapeController.Identifier + ShapeController.Event.JUMP);
        var fails = Listen<int>(PlayerController.Identifier + PlayerController.Event.FAIL);
        var inverts = Listen<int>(ObstacleController.Identifier + ObstacleController.Event.INVERT);
        int failed = 0, passed = 0;
        Respond(scene.playerFail, () => failed++);
        Respond(scene.doneObstacle, () => passed++);
        var animator = scene.ShapeObject.GetComponentInChildren<Animator>();
        // EndJump is sent first so the shape is out of any jump when it enters the jumper trigger.
        scene.ShapeObject.SendMessage("EndJump");

        // Entering the Jumper trigger starts the jump animation and dispatches JUMP once, while
        // the jumper's collider stays enabled.
        scene.ShapeObject.SendMessage("OnTriggerEnter", jumper.GetComponent<Collider>());
        Assert.True(animator.GetBool("jump"));
        Assert.Single(jumps);
        Assert.True(jumper.GetComponent<Collider>().enabled);

        scene.Touch(row[0]);
        // Reaching the ObstacleDone collider after touching its own wall raises doneObstacle once.
        // It also turns off the colliders of the cube wall, the metamorpher and the jumper, while
        // the sphere wall and the inverter stay active.
        scene.ShapeObject.SendMessage("OnTriggerEnter", done.GetComponent<Collider>());
        Assert.Equal(new[] { false, true, false, true }, row.Select(o => o.GetComponent<Collider>().enabled));
        Assert.False(jumper.GetComponent<Collider>().enabled);
        Assert.Equal((0, 1, false), (fails.Count, passed, animator.GetBool("fail")));
        scene.Touch(row[3]);
        Assert.Single(inverts);

        // Touching the foreign sphere wall dispatches FAIL, raises playerFail and sets the fail
        // animation; a second FAIL dispatch follows within half a second.
        scene.Touch(row[1]);
        Assert.Equal((1, 1, true), (fails.Count, failed, animator.GetBool("fail")));
        Host.Run(0.5f);
        Assert.Equal(2, fails.Count);
    }

    [Fact]
    public void MetamorphersAndFallingWallsSwitchTheRowOff()
    {
        var scene = Scene();
        var a = Row(new GameObject("A"), scene.metamorpherPrefab, scene.wallPrefabs[Shape.CUBE], scene.metamorpherPrefab);
        // Row B carries the wall-fall controller and row C the disabler controller, each on the
        // row object itself.
        var b = Row(new GameObject("B", typeof(ObstaclesWallFallController)), scene.wallPrefabs[Shape.CUBE], scene.metamorpherPrefab);
        var c = Row(new GameObject("C", typeof(ObstaclesDisablerController)), scene.wallPrefabs[Shape.SPHERE], scene.metamorpherPrefab);
        Host.Frame();
        // Touching a metamorpher turns the cube into a sphere and, as the final check shows, turns
        // off every collider in row A.
        scene.Touch(a[0]);
        Assert.Equal(Shape.SPHERE, scene.PlayerController.CurrentShape);
        // Making B's wall fall turns off B's colliders, while row C stays active until its
        // disabler is called.
        b[0].GetComponent<WallController>().Fall();
        Assert.True(c[0].GetComponent<Collider>().enabled);
        c[0].transform.parent.GetComponent<ObstaclesDisablerController>().DisableAllObstacles();
        Assert.All(a.Concat(b).Concat(c), o => Assert.False(o.GetComponent<Collider>().enabled));
    }
}
