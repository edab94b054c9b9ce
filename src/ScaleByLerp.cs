/*
 * Scales its object's localScale from its value at Start to a target over a duration, stepping in
 * Update, then snaps to the target, fires the optional callback and removes itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScaleByLerp : MonoBehaviour
{
    private UnityEvent done;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private Timer timer;

    private void Start()
    {
        from = transform.localScale;
        timer = gameObject.AddComponent<Timer>();
        timer.Init(Over, duration);
    }

    public void Init(Vector3 to, UnityAction callback = null, float duration = 0.2f)
    {
        if (callback != null)
        {
            done = new UnityEvent();
            done.AddListener(callback);
        }
        this.to = to;
        this.duration = duration;
    }

    public void StopWithoutInvoking()
    {
        // Abandons the tween where it is, with no snap to the target and no callback.
        Destroy(this);
    }

    private void Over()
    {
        transform.localScale = to;
        if (done != null)
        {
            done.Invoke();
        }
        Destroy(this);
    }

    private void Update()
    {
        var progress = timer.TimeSpent / duration;
        transform.localScale = Vector3.Lerp(from, to, progress);
    }
}
