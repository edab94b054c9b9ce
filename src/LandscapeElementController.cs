/*
 * Base for landscape pieces: subclasses implement Stop and call EndStop when they are done, which
 * raises the stop event only if some listener was added.
 */
using UnityEngine.Events;
using UnityEngine;

public abstract class LandscapeElementController : MonoBehaviour
{
    protected UnityEvent stop;

    public virtual void AddListenerStop(UnityAction callback)
    {
        if (stop == null)
        {
            stop = new UnityEvent();
        }
        stop.AddListener(callback);
    }

    public abstract void Stop();

    public virtual void EndStop()
    {
        if (stop != null)
        {
            stop.Invoke();
        }
    }

}
