/*
 * Stops the Spawner on the same object when the player fails and resumes it on continue.
 */
using UnibusEvent;
using UnityEngine;

public class SpawnerGameStopperController : MonoBehaviour
{
    private Spawner spawner;

    void Start()
    {
        spawner = GetComponent<Spawner>();
        this.BindUntilDisable<int>(PlayerController.Identifier + PlayerController.Event.FAIL, _ =>
        {
            StopSpawner();
        });
        this.BindUntilDisable<int>(ContinueController.Identifier + ContinueController.Event.CONTINUE, _ =>
        {
            ResumeSpawner();
        });
    }

    private void ResumeSpawner()
    {
        // The check lets this component sit on an object without a Spawner, in which case both
        // events do nothing.
        if (spawner != null)
        {
            spawner.Resume();
        }
    }

    private void StopSpawner()
    {
        if (spawner != null)
        {
            spawner.Stop();
        }
    }
}
