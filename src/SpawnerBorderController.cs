/*
 * Makes each spawned object a BorderElementController on this spawner's side, so stopping the
 * landscape throws it out.
 */
using UnityEngine;


public class SpawnerBorderController : SpawnerSubscriber
{
    public bool isLeft;

    protected override void HandleInstance(GameObject instance)
    {
        var borderElementController = instance.AddComponent<BorderElementController>();
        borderElementController.IsLeft = isLeft;
    }
}
