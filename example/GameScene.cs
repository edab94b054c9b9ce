using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The running game's scene, made in code as Unity would load it: its assets, the prefabs of the
/// shapes, models and obstacles, and the objects with their serialized fields set. Plain
/// GameObjects stand for the models and the art. Call Build inside Host.Load.
/// </summary>
public class GameScene
{
    public static readonly Shape[] Shapes = { Shape.CUBE, Shape.SPHERE, Shape.PYRAMID, Shape.STAR };
    public const string PlayerDataKey = "playerData";

    public IntVariable level, score, bestScore, nbCoins;
    public ShapeVariable currentShape;
    public UnlockedSkinsVariable unlockedSkins;
    public GameEvent playerFail, metamorphed, newScoreGap, doUltimate, endUltimate, doneObstacle, rockBrokeWall,
        continueAfterAd, watchAd, displayGameOver, changedNbCoins, unlockedASkin, selectedASkin;
    public ShapesModelListDefinitions models;
    public readonly Dictionary<Shape, GameObject> shapePrefabs = new Dictionary<Shape, GameObject>();
    public readonly Dictionary<Shape, GameObject> wallPrefabs = new Dictionary<Shape, GameObject>();
    public GameObject metamorpherPrefab, wallLightSpeedPrefab, obstaclesPrefab;

    public GameObject game, player, spawner, continueMenu;
    public Transform[] lanes;

    private static T Asset<T>() where T : ScriptableObject, new() => ScriptableObject.CreateInstance<T>();

    private static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields) Host.Set(target, field, value);
    }

    private static GameObject Obstacle(string name, ObstacleType type, params Type[] components)
    {
        var obstacle = Host.Prefab(name, components.Append(typeof(ObstacleController)).Append(typeof(BoxCollider)).ToArray());
        obstacle.GetComponent<ObstacleController>().type = type;
        return obstacle;
    }

    public void Build()
    {
        level = Asset<IntVariable>();
        score = Asset<IntVariable>();
        bestScore = Asset<IntVariable>();
        nbCoins = Asset<IntVariable>();
        currentShape = Asset<ShapeVariable>();
        unlockedSkins = Asset<UnlockedSkinsVariable>();
        playerFail = Asset<GameEvent>();
        metamorphed = Asset<GameEvent>();
        newScoreGap = Asset<GameEvent>();
        doUltimate = Asset<GameEvent>();
        endUltimate = Asset<GameEvent>();
        doneObstacle = Asset<GameEvent>();
        rockBrokeWall = Asset<GameEvent>();
        continueAfterAd = Asset<GameEvent>();
        watchAd = Asset<GameEvent>();
        displayGameOver = Asset<GameEvent>();
        changedNbCoins = Asset<GameEvent>();
        unlockedASkin = Asset<GameEvent>();
        selectedASkin = Asset<GameEvent>();

        // Two skins a shape; skin 1 costs 100 coins.
        models = Asset<ShapesModelListDefinitions>();
        var modelLists = new List<ShapesModelListDefinitions.ShapesModelListDefinition>();
        foreach (Shape shape in Shapes)
        {
            var skins = new List<ShapeModelDefinition>();
            for (int skin = 0; skin < 2; skin++)
            {
                var definition = Asset<ShapeModelDefinition>();
                definition.modelName = shape + " " + skin;
                definition.prefab = Host.Prefab(definition.modelName, typeof(Animator), typeof(ShapeAnimationReceiver));
                definition.price = skin * 100;
                skins.Add(definition);
            }
            modelLists.Add(new ShapesModelListDefinitions.ShapesModelListDefinition { shapeModelDefinitionList = skins, type = shape });
        }
        Set(models, ("definitions", modelLists), ("unlockedSkins", unlockedSkins));

        var controllers = new Dictionary<Shape, Type>
        {
            { Shape.CUBE, typeof(ShapeCubeController) },
            { Shape.SPHERE, typeof(ShapeSphereController) },
            { Shape.PYRAMID, typeof(ShapePyramidController) },
            { Shape.STAR, typeof(ShapeStarController) },
        };
        foreach (Shape shape in Shapes)
        {
            var prefab = Host.Prefab(shape.ToString(), controllers[shape], typeof(ShapeShifterController),
                typeof(ShapeInteractionController), typeof(ShapeCoinColliderController));
            Set(prefab.GetComponent<ShapeController>(), ("shapesModelListDefinitions", models), ("doUltimate", doUltimate),
                ("endUltimate", endUltimate), ("doneObstacle", doneObstacle));
            shapePrefabs[shape] = prefab;

            var wall = Obstacle(shape + " wall", ObstacleType.WALL, typeof(WallController), typeof(Animator));
            wall.GetComponent<WallController>().shape = shape;
            wallPrefabs[shape] = wall;
        }
        Set(shapePrefabs[Shape.CUBE].GetComponent<ShapeCubeController>(),
            ("rockModelPrefab", Host.Prefab("Rock", typeof(Animator), typeof(ShapeAnimationReceiver))), ("rockBrokeWall", rockBrokeWall));

        metamorpherPrefab = Obstacle("Metamorpher", ObstacleType.METAMORPHER);
        wallLightSpeedPrefab = Obstacle("Light-speed wall", ObstacleType.WALL_LIGHT_SPEED);
        obstaclesPrefab = Host.Prefab("Obstacles", typeof(ObstaclesController), typeof(SpawnedController), typeof(Rigidbody),
            typeof(ObstaclesThrowerController), typeof(ObstaclesWallFallController));
        var obstacles = obstaclesPrefab.GetComponent<ObstaclesController>();
        // Slot i faces lane i: the slots' parent stands one slot to the left of the row.
        obstacles.obstacleParent = Host.Child(obstaclesPrefab.transform, "Slots");
        obstacles.obstacleParent.transform.localPosition = new Vector3(-obstacles.radius, 0, 0);
        obstacles.metamorpherPrefab = metamorpherPrefab;
        obstacles.inverterPrefab = Obstacle("Inverter", ObstacleType.INVERTER);
        obstacles.wallLightSpeedPrefab = wallLightSpeedPrefab;
        obstacles.wallPrefabs = Definitions(wallPrefabs);
        Set(obstacles, ("unlockedSkins", unlockedSkins), ("currentShape", currentShape));

        game = new GameObject("Game", typeof(GameController), typeof(GameScoreController));
        Set(game.GetComponent<GameController>(), ("levelVariable", level));
        Set(game.GetComponent<GameScoreController>(), ("scoreInGame", score), ("newScoreGap", newScoreGap));

        var playerData = new GameObject("Player data", typeof(PlayerPreferencesPlayerData), typeof(PlayerDataBestScoreController),
            typeof(PlayerDataNbCoinsController), typeof(PlayerDataUnlockedSkinsController));
        Set(playerData.GetComponent<PlayerPreferencesPlayerData>(), ("key", PlayerDataKey),
            ("triggers", new List<GameEvent> { changedNbCoins, unlockedASkin, selectedASkin }));
        Set(playerData.GetComponent<PlayerDataBestScoreController>(), ("bestScore", bestScore));
        Set(playerData.GetComponent<PlayerDataNbCoinsController>(), ("nbCoins", nbCoins));
        Set(playerData.GetComponent<PlayerDataUnlockedSkinsController>(), ("unlockedSkins", unlockedSkins));

        lanes = new[] { -2.5f, 0f, 2.5f }.Select(x =>
        {
            var lane = new GameObject("Lane");
            lane.transform.position = new Vector3(x, 0, 0);
            return lane.transform;
        }).ToArray();
        player = new GameObject("Player", typeof(PlayerController), typeof(PlayerSpeedController), typeof(PlayerMoveController));
        var playerController = player.GetComponent<PlayerController>();
        playerController.DEBUG_MODE = false;
        playerController.currentShape = Shape.CUBE;
        playerController.playerPrefabs = Definitions(shapePrefabs);
        Set(playerController, ("playerFailEvent", playerFail), ("metamorphedEvent", metamorphed),
            ("currentShapeVariable", currentShape), ("unlockedSkins", unlockedSkins));
        Set(player.GetComponent<PlayerMoveController>(), ("playerPositions", lanes));
        player.transform.position = lanes[1].position;
        UnityEngine.Object.Instantiate(shapePrefabs[Shape.CUBE]).transform.SetParent(player.transform, false);

        new GameObject("Tap", typeof(TapController));

        spawner = new GameObject("Obstacle spawner", typeof(Spawner), typeof(SpawnerObstaclesController), typeof(SpawnerGameStopperController));
        spawner.transform.position = new Vector3(0, 0, 40);
        spawner.GetComponent<Spawner>().prefabs = new List<GameObject> { obstaclesPrefab };
        spawner.GetComponent<Spawner>().interval = 3f;

        continueMenu = new GameObject("Continue menu", typeof(ContinueController));
        var container = Host.Child(continueMenu.transform, "Container");
        container.SetActive(false);
        Set(continueMenu.GetComponent<ContinueController>(), ("container", container), ("continueAfterAd", continueAfterAd),
            ("watchAd", watchAd), ("displayGameOver", displayGameOver));
    }

    private static List<ShapeDefinition> Definitions(Dictionary<Shape, GameObject> prefabs) =>
        prefabs.Select(pair => new ShapeDefinition { shape = pair.Key, prefab = pair.Value }).ToList();

    public PlayerController PlayerController => player.GetComponent<PlayerController>();

    /// <summary>The player's shape object, which a metamorph replaces.</summary>
    public GameObject ShapeObject => player.GetComponentInChildren<ShapeController>().gameObject;

    /// <summary>The lane nearest to the player.</summary>
    public int Lane => LaneOf(player.transform);

    /// <summary>The lane nearest to the object; a wide obstacle's centre is nearest to a lane it covers.</summary>
    public int LaneOf(Transform transform) => Enumerable.Range(0, lanes.Length).OrderBy(i => Math.Abs(lanes[i].position.x - transform.position.x)).First();

    /// <summary>Delivers a trigger contact with the obstacle to the player's shape, as physics would.</summary>
    public void Touch(ObstacleController obstacle) => ShapeObject.SendMessage("OnTriggerEnter", obstacle.GetComponent<Collider>());
}
