/*
 * Stops every child obstacle from colliding as soon as any child wall falls. Start gathers the
 * child obstacle and wall controllers and subscribes to each wall's fell event.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObstaclesWallFallController : MonoBehaviour
{
    private ObstacleController[] obstacleControllers;
    private WallController[] wallControllers;

    // Start is called before the first frame update
    void Start()
    {
        // Children are collected only here, so obstacles or walls added later are not covered.
        obstacleControllers = GetComponentsInChildren<ObstacleController>();
        wallControllers = GetComponentsInChildren<WallController>();

        foreach (var wallController in wallControllers)
        {
            wallController.AddListenerFell(DisableAllColliders);
        }
    }

    private void DisableAllColliders()
    {
        foreach (var obstacleController in obstacleControllers)
        {
            obstacleController.DisableColliders();
        }
    }
}
