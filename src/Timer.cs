using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Calls its callback once after the given seconds of scaled time, then removes itself.
/// </summary>
public class Timer : MonoBehaviour
{
    private UnityAction callback;
    private float duration;
    private float timeSpent;

    public float TimeSpent => timeSpent;

    protected virtual float DeltaTime => Time.deltaTime;

    public void Init(UnityAction callback, float duration)
    {
        this.callback = callback;
        this.duration = duration;
        timeSpent = 0;
    }

    private void Update()
    {
        timeSpent += DeltaTime;
        if (timeSpent >= duration)
        {
            callback();
            Destroy(this);
        }
    }

    /// <summary>
    /// Removes the timer before it ends, so the callback never fires.
    /// </summary>
    public void StopWithoutInvoking()
    {
        Destroy(this);
    }
}
