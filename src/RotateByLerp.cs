/*
 * Turns its object's world rotation from its value at Start to a target over a duration with
 * Quaternion.Slerp in FixedUpdate, then snaps to the target, fires the optional callback and
 * removes itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class RotateByLerp : MonoBehaviour
{
    private UnityEvent done;
    private Quaternion from;
    private Quaternion to;
    private float duration;
    private Timer timer;

    private void Start()
    {
        from = transform.rotation;
        timer = gameObject.AddComponent<Timer>();
        timer.Init(Over, duration);
    }

    /// <summary>
    /// It must be called right after AddComponent, before Start reads the duration to set up the
    /// Timer.
    /// </summary>
    public void Init(Quaternion to, UnityAction callback = null, float duration = 0.2f)
    {
        if (callback != null)
        {
            done = new UnityEvent();
            done.AddListener(callback);
        }
        this.to = to;
        this.duration = duration;
    }

    private void Over()
    {
        transform.rotation = to;
        if (done != null)
        {
            done.Invoke();
        }
        Destroy(this);
    }

    private void FixedUpdate()
    {
        var progress = timer.TimeSpent / duration;
        transform.rotation = Quaternion.Slerp(from, to, progress);
    }
}
