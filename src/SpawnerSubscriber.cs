using UnityEngine;

/// <summary>
/// Receives every copy that the Spawner on the same object makes.
/// </summary>
public abstract class SpawnerSubscriber : MonoBehaviour
{
    /// <summary>
    /// Subscribes before Init, so subclasses that override Init receive their copies too.
    /// </summary>
    private void Start()
    {
        GetComponent<Spawner>().AddListenerSpawned(HandleInstance);
        Init();
    }

    protected virtual void Init()
    {
    }

    protected abstract void HandleInstance(GameObject instance);
}
