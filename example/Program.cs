using System;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// Plays Unity's part for about ten seconds of the game: a tap to the right, a metamorpher touched,
/// then a wall of another shape touched, each in the player's lane, until the continue menu shows.
/// </summary>
public static class Program
{
    private static GameScene scene;
    private static float time;

    public static void Main()
    {
        UnityEngine.Random.InitState(7);
        scene = new GameScene();
        Host.Load(scene.Build);
        Host.Frame();
        scene.spawner.GetComponent<Spawner>().AddListenerSpawned(PrintRow);
        Print("start");

        Run(1f);
        Tap(900);
        Print("tapped right");

        ObstacleController metamorpher = Reach(o => o.type == ObstacleType.METAMORPHER);
        scene.Touch(metamorpher);
        Run(0.5f);
        Print("touched a metamorpher");

        ObstacleController wall = Reach(o => o.type == ObstacleType.WALL && o.GetComponent<WallController>().shape != scene.PlayerController.CurrentShape);
        scene.Touch(wall);
        Print($"touched a {wall.GetComponent<WallController>().shape} wall");
        while (!scene.continueMenu.GetComponentInChildren<Transform>().GetChild(0).gameObject.activeSelf)
        {
            Run(Host.FrameLength);
        }
        Print("the continue menu shows");
    }

    private static void Run(float seconds)
    {
        Host.Run(seconds);
        time += seconds;
    }

    private static void Tap(float x)
    {
        Host.Press(x, 960);
        Host.Frame();
        Host.Release(x, 960);
        Run(0.5f);
    }

    /// <summary>
    /// Runs until a row holds an obstacle that fits, taps to its lane, then lets the row reach the
    /// player: the one obstacle physics would deliver a contact from.
    /// </summary>
    private static ObstacleController Reach(Func<ObstacleController, bool> fits)
    {
        ObstacleController found;
        while ((found = scene.spawner.GetComponentsInChildren<ObstacleController>().LastOrDefault(fits)) == null)
        {
            Run(Host.FrameLength);
        }
        while (scene.Lane != scene.LaneOf(found.transform))
        {
            Tap(scene.Lane < scene.LaneOf(found.transform) ? 900 : 100);
        }
        Run(0.5f);
        return found;
    }

    private static void PrintRow(GameObject row)
    {
        var slots = row.GetComponentsInChildren<ObstacleController>().Select(obstacle =>
        {
            var wall = obstacle.GetComponent<WallController>();
            string name = wall != null ? wall.shape + " wall" : obstacle.type.ToString().ToLower();
            float size = obstacle.transform.localScale.x;
            float first = obstacle.transform.localPosition.x / row.GetComponent<ObstaclesController>().radius - (size - 1) / 2;
            return size == 1 ? $"{name} in slot {first}" : $"{name} over slots {first}-{first + size - 1}";
        });
        Console.WriteLine($"{time,5:0.00}s  row spawned: {string.Join(", ", slots)}");
    }

    private static void Print(string what)
    {
        Console.WriteLine($"{time,5:0.00}s  {what}: level {scene.level.Value}, score {scene.score.Value}, lane {scene.Lane}, shape {scene.PlayerController.CurrentShape}");
    }
}
