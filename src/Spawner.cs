using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// While running, makes a copy of one of its prefabs at its own place every interval seconds, as a
/// child of itself, and hands it to its listeners.
/// </summary>
public class Spawner : MonoBehaviour
{
    public List<GameObject> prefabs;
    public float interval = 2f;

    private bool running;
    private Timer currentTimer;
    private UnityEvent<GameObject> spawned;

    private void Start()
    {
        Resume();
    }

    public void AddListenerSpawned(UnityAction<GameObject> callback)
    {
        if (spawned == null)
        {
            spawned = new UnityEvent<GameObject>();
        }
        spawned.AddListener(callback);
    }

    private void WaitAndSpawn()
    {
        currentTimer = gameObject.AddComponent<Timer>();
        currentTimer.Init(() =>
        {
            Spawn();
            WaitAndSpawn();
        }, interval);
    }

    private void Spawn()
    {
        var prefab = prefabs[Random.Range(0, prefabs.Count)];
        var instance = Instantiate(prefab, transform.position, Quaternion.identity);
        instance.transform.SetParent(transform);
        if (spawned != null)
        {
            spawned.Invoke(instance);
        }
    }

    public void Stop()
    {
        running = false;
        if (currentTimer != null)
        {
            currentTimer.StopWithoutInvoking();
            currentTimer = null;
        }
    }

    /// <summary>
    /// Does nothing while already running, so a second resume starts no second chain.
    /// </summary>
    public void Resume()
    {
        if (running)
        {
            return;
        }
        running = true;
        WaitAndSpawn();
    }
}
