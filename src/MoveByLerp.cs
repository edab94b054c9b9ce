/*
 * Moves its object from where it is at Start to a target over a duration, in world or local space,
 * then snaps to the target, fires the optional callback and removes itself. Callers add the
 * component and call Init right away, so Start already sees the target and duration when it
 * creates the Timer that ends the move.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveByLerp : MonoBehaviour
{
    private UnityEvent done;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private Timer timer;
    private bool moveLocalPosition;

    private void Start()
    {
        from = moveLocalPosition ? transform.localPosition : transform.position;
        timer = gameObject.AddComponent<Timer>();
        timer.Init(Over, duration);
    }

    public void Init(Vector3 to, UnityAction callback = null, float duration = 0.2f, bool moveLocalPosition = false)
    {
        if (callback != null)
        {
            // Each Init with a callback replaces earlier listeners; a null callback keeps any
            // existing one.
            done = new UnityEvent();
            done.AddListener(callback);
        }
        this.to = to;
        this.duration = duration;
        this.moveLocalPosition = moveLocalPosition;
    }

    private void Over()
    {
        if (moveLocalPosition)
        {
            transform.localPosition = to;
        }
        else
        {
            transform.position = to;
        }
        if (done != null)
        {
            done.Invoke();
        }
        Destroy(this);
    }

    private void FixedUpdate()
    {
        // Vector3.Lerp clamps progress to 1, so a late physics step cannot overshoot before Over
        // snaps the value.
        var progress = timer.TimeSpent / duration;
        if (this.moveLocalPosition)
        {
            this.transform.localPosition = Vector3.Lerp(from, to, progress);
        }
        else
        {
            this.transform.position = Vector3.Lerp(from, to, progress);
        }
    }
}
