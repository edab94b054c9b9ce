/*
 * Turns off the colliders of every obstacle under this object using the list cached in Start, so
 * obstacles added afterwards are not covered.
 */
using UnityEngine;

public class ObstaclesDisablerController : MonoBehaviour
{

    private ObstacleController[] obstacleControllers;


    private void Start()
    {
        obstacleControllers = GetComponentsInChildren<ObstacleController>();
    }

    public void DisableAllObstacles()
    {
        foreach (var obstacleController in obstacleControllers)
        {
            obstacleController.DisableColliders();
        }
    }
}
