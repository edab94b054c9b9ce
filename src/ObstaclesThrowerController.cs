/*
 * Reacts to the continue message by adding a Thrower to this object. When the Thrower reports
 * done, the object is destroyed through its SpawnedController. A flag set by that controller's
 * destroyed listener stops any further throw once destruction has begun.
 */
using UnibusEvent;
using UnityEngine;

public class ObstaclesThrowerController : MonoBehaviour
{
    private bool isBeingDestroyed;
    private SpawnedController spawnedController;

    private void Start()
    {
        isBeingDestroyed = false;
        spawnedController = GetComponent<SpawnedController>();
        if (spawnedController != null)
        {
            spawnedController.AddListenerDestroyed(() => { isBeingDestroyed = true; });
        }
        this.BindUntilDisable(ContinueController.Identifier + ContinueController.Event.CONTINUE, (int _) => { Throw(); });
    }

    public void Throw()
    {
        if (isBeingDestroyed)
        {
            return;
        }

        Thrower thrower = gameObject.AddComponent<Thrower>();
        thrower.AddListenerDone(Destroy);
        thrower.Init(true);
    }

    private void Destroy()
    {
        // Without a SpawnedController on this object, nothing is destroyed when the throw ends.
        if (spawnedController != null)
        {
            spawnedController.Destroy();
        }
    }
}
