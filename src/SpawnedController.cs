using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits on a spawned group; tells its listeners before the group is destroyed.
/// </summary>
public class SpawnedController : MonoBehaviour
{
    private UnityEvent destroyed;

    public void AddListenerDestroyed(UnityAction callback)
    {
        if (destroyed == null)
        {
            destroyed = new UnityEvent();
        }
        destroyed.AddListener(callback);
    }

    public void Destroy()
    {
        if (destroyed != null)
        {
            destroyed.Invoke();
        }
        Destroy(gameObject);
    }
}
