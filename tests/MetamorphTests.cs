/*
 * Checks shape changes: a metamorpher obstacle and PlayerController.Metamorph swap the shape, its
 * skin model and the background landscape. Landscape builds a prefab with a hanging element, a
 * left border with a Rigidbody and a tree spawner. The first test follows the old landscape as its
 * hanging element bounces, rises again and its border falls, until the new landscape replaces it.
 * The others check random picks among unlocked shapes and that a replaced shape no longer acts on
 * Unibus tags.
 */
using System.Collections.Generic;
using StandIn;
using UnibusEvent;
using UnityEngine;
using Xunit;

public class MetamorphTests : SceneTest
{
    static GameObject Landscape(string name)
    {
        var land = Host.Prefab(name, typeof(LandscapeController));
        var hanging = Host.Child(land.transform, "Hanging", typeof(HangingController));
        hanging.transform.localPosition = new Vector3(0, 5, 0);
        var h = hanging.GetComponent<HangingController>();
        // With yMin and yMax both 1, the element starting at local y 5 settles at exactly y 1.
        h.yMin = h.yMax = 1;
        h.floatAfterBounce = true;
        Host.Child(hanging.transform, "Model", typeof(Animator), typeof(HangingAnimationReceiver));
        // This border is marked left, and once the landscape leaves it gets a force with negative
        // x.
        Host.Child(land.transform, "Border", typeof(BorderElementController), typeof(Rigidbody)).GetComponent<BorderElementController>().isLeft = true;
        var spawner = Host.Child(land.transform, "Spawner", typeof(Spawner), typeof(LandscapeElementSpawnerController)).GetComponent<Spawner>();
        spawner.prefabs = new List<GameObject> { Host.Prefab("Tree") };
        return land;
    }

    static string Model(GameScene scene) => scene.ShapeObject.GetComponent<ShapeShifterController>().model.name;

    [Fact]
    public void MetamorpherSwapsShapeSkinAndLandscape()
    {
        var scene = new GameScene();
        BackgroundController background = null;
        Host.Load(() =>
        {
            scene.Build();
            var cube = Landscape("Cube land");
            background = new GameObject("Background", typeof(BackgroundController)).GetComponent<BackgroundController>();
            background.landscapeByShape = new List<ShapeDefinition>
            {
                new ShapeDefinition { shape = Shape.CUBE, prefab = cube },
                new ShapeDefinition { shape = Shape.SPHERE, prefab = Host.Prefab("Sphere land", typeof(LandscapeController)) },
            };
            var land = UnityEngine.Object.Instantiate(cube);
            land.transform.SetParent(background.transform);
            background.landscapeController = land.GetComponent<LandscapeController>();
        });
        // Unlocking and selecting sphere skin 1 makes the new model "SPHERE 1(Clone)".
        scene.unlockedSkins.Unlock(Shape.SPHERE, 1);
        scene.unlockedSkins.Select(Shape.SPHERE, 1);
        var metamorpher = ObstacleTests.Row(new GameObject("Row"), scene.metamorpherPrefab)[0];
        var old = background.landscapeController;
        var hanging = old.GetComponentInChildren<HangingController>();
        var model = hanging.GetComponentInChildren<HangingAnimationReceiver>();
        Host.Run(0.5f);
        Assert.Equal(1, hanging.transform.position.y);
        Assert.True(model.GetComponent<Animator>().GetBool("bounce"));
        model.gameObject.SendMessage("EndBounce");
        // Because floatAfterBounce is set, EndBounce starts floating at a speed between 0.5 and
        // 1.5.
        Assert.InRange(model.GetComponent<Animator>().GetFloat("floatSpeed"), 0.5f, 1.5f);

        var shapes = Listen<Shape>(PlayerController.Identifier + PlayerController.Event.METAMORPH);
        int metamorphed = 0;
        ObstacleTests.Respond(scene.metamorphed, () => metamorphed++);
        scene.Touch(metamorpher);
        // Touching the metamorpher sends exactly one METAMORPH with SPHERE, sets currentShape and
        // raises metamorphed once.
        Assert.Equal((Shape.SPHERE, Shape.SPHERE, 1), (Assert.Single(shapes), scene.currentShape.Value, metamorphed));
        Host.Run(0.25f);
        Assert.Equal("SPHERE 1(Clone)", Model(scene));
        Assert.Equal(5, hanging.transform.position.y);
        var border = old.GetComponentInChildren<Rigidbody>();
        Assert.True(!border.isKinematic && border.useGravity && border.force.x < 0);
        // 0.25 s after the touch, the hanging element is back at y 5 and the border falls, but the
        // old landscape is still the only one.
        Assert.Same(old, Assert.Single(background.GetComponentsInChildren<LandscapeController>()));
        Host.Run(0.125f);
        var now = Assert.Single(background.GetComponentsInChildren<LandscapeController>());
        // Another 0.125 s destroys the old landscape, and "Sphere land" is the only landscape
        // left.
        Assert.True(old == null);
        Assert.Equal("Sphere land", now.name);

        scene.PlayerController.Metamorph();
        Host.Run(0.5f);
        Assert.True(now == null);
        // Metamorphing back to the cube restores "Cube land" within 0.5 s.
        Assert.Equal("Cube land", Assert.Single(background.GetComponentsInChildren<LandscapeController>()).name);
    }

    [Fact]
    public void MetamorphPicksAnotherUnlockedShapeWithItsSkin()
    {
        var scene = new GameScene();
        Host.Load(scene.Build);
        // With PYRAMID unlocked, three shapes are available; the seed fixes the order of the
        // picks.
        scene.unlockedSkins.Unlock(Shape.PYRAMID, 0);
        scene.unlockedSkins.Select(Shape.PYRAMID, 0);
        Host.Frame();
        UnityEngine.Random.InitState(1);
        var seen = new HashSet<Shape>();
        for (int i = 0; i < 12; i++)
        {
            var before = scene.PlayerController.CurrentShape;
            scene.PlayerController.Metamorph();
            Host.Frame();
            var now = scene.PlayerController.CurrentShape;
            // Each Metamorph picks a shape other than the current one, renames the shape object
            // and loads that shape's model.
            Assert.NotEqual(before, now);
            Assert.Equal(now.ToString(), scene.ShapeObject.name);
            Assert.Equal(scene.models.GetShapeModel(now).modelName + "(Clone)", Model(scene));
            seen.Add(now);
        }
        Assert.Equal(new HashSet<Shape> { Shape.CUBE, Shape.SPHERE, Shape.PYRAMID }, seen);
    }

    [Fact]
    public void MetamorphedShapeStopsHearingTheBus()
    {
        var scene = ObstacleTests.Scene();
        var ultimates = Listen<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE);
        string icon = UIClickableUltimateIconController.Identifier + UIClickableUltimateIconController.Event.DO_ULTIMATE;
        Host.Run(3f);
        scene.ShapeObject.SendMessage("EndJump");
        scene.PlayerController.Metamorph();
        Unibus.DispatchTag(icon);
        Host.Frame();
        Unibus.DispatchTag(icon);
        scene.ShapeObject.SendMessage("EndJump");
        // Two icon taps around a metamorph give exactly one DO_ULTIMATE, carrying SPHERE.
        Assert.Equal(new[] { Shape.SPHERE }, ultimates);
    }
}
