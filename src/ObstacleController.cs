/*
 * Marks one obstacle and can turn off colliders so the player passes through. Start caches the
 * colliders under this obstacle and every ObstacleController under its parent, itself included.
 * The disable methods then act on this obstacle alone, on all siblings, or on itself plus the
 * sibling metamorphers.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObstacleController : MonoBehaviour
{
    public enum Event
    {
        INVERT,
    }
    public ObstacleType type;

    public static string Identifier
    {
        get
        {
            return "Obstacle";
        }
    }
    private Collider[] colliders;

    private ObstacleController[] allObstacleControllers;

    private void Start()
    {
        colliders = GetComponentsInChildren<Collider>();
        // Only obstacles present under the parent when Start runs are cached.
        allObstacleControllers = transform.parent.GetComponentsInChildren<ObstacleController>();
    }

    public void DisableAllObstaclesColliders()
    {
        foreach (var obstacleController in allObstacleControllers)
        {
            obstacleController.DisableColliders();
        }
    }

    public void DisableColliders()
    {
        foreach (BoxCollider collider in colliders)
        {
            collider.enabled = false;
        }
    }

    public void DisableCollidersAndMetamorphers()
    {
        foreach (var obstacleController in allObstacleControllers)
        {
            if (obstacleController.type == ObstacleType.METAMORPHER)
            {
                obstacleController.DisableColliders();
            }
        }
        DisableColliders();
    }
}
