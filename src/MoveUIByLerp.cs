/*
 * The UI counterpart of MoveByLerp: it moves the RectTransform from its Start position to a target
 * over a duration, stepping every frame in Update, then snaps to the target, invokes the optional
 * callback and removes itself. Init must run right after AddComponent, before Start reads the
 * space flag and duration.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveUIByLerp : MonoBehaviour
{
    private UnityEvent done;
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private Timer timer;
    private bool moveLocalPosition;
    private RectTransform rectTransform;

    private void Start()
    {
        // It is fetched before reading from, because Start needs it to pick the starting position.
        rectTransform = this.GetComponent<RectTransform>();
        from = moveLocalPosition ? rectTransform.localPosition : rectTransform.position;
        timer = gameObject.AddComponent<Timer>();
        timer.Init(Over, duration);
    }

    public void Init(Vector3 to, UnityAction callback = null, float duration = 0.2f, bool moveLocalPosition = false)
    {
        if (callback != null)
        {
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
            rectTransform.localPosition = to;
        }
        else
        {
            rectTransform.position = to;
        }
        if (done != null)
        {
            done.Invoke();
        }
        Destroy(this);
    }

    private void Update()
    {
        // Progress is elapsed time over duration, so 0.1 s of 0.2 s puts the rect halfway; Lerp
        // clamps anything above 1.
        var progress = timer.TimeSpent / duration;
        if (this.moveLocalPosition)
        {
            this.rectTransform.localPosition = Vector3.Lerp(from, to, progress);
        }
        else
        {
            this.rectTransform.position = Vector3.Lerp(from, to, progress);
        }
    }
}
