/*
 * A hanging landscape element: after delayBeforeFall seconds it drops to a random height between
 * yMin and yMax, can bounce and float through its Animator, and on Stop moves back to where it
 * started before reporting completion. Floating begins only when HangingAnimationReceiver calls
 * StartFloating.
 */
using UnityEngine;

public class HangingController : LandscapeElementController
{
    public float yMin;
    public float yMax;
    public float delayBeforeFall;
    public bool floatAfterBounce;
    public bool bounce = true;
    public bool moveWhenStop = true;
    private Vector3 initialPosition;
    private Animator animator;

    private void Start()
    {
        // The world position is saved before any move, and Stop uses it as the return point.
        initialPosition = transform.position;
        animator = GetComponentInChildren<Animator>();
        DelayBeforeFall();
    }

    private void DelayBeforeFall()
    {
        var timer = gameObject.AddComponent<Timer>();
        timer.Init(Fall, delayBeforeFall);
    }

    private void Fall()
    {
        var moveByLerp = gameObject.AddComponent<MoveByLerp>();
        moveByLerp.Init(new Vector3(transform.position.x, Random.Range(yMin, yMax), transform.position.z), DoneFalling, 0.15f);
    }

    private void DoneFalling()
    {
        if (bounce)
        {
            animator.SetBool("bounce", true);
        }
    }

    public void StartFloating()
    {
        if (floatAfterBounce)
        {
            animator.SetBool("bounce", false);
            animator.SetFloat("floatSpeed", Random.Range(0.5f, 1.5f));
        }
    }

    public override void Stop()
    {
        if (!moveWhenStop)
        {
            // Reports completion at once; LandscapeController still counts this because it
            // subscribes before calling Stop.
            EndStop();
            return;
        }
        var moveByLerp = gameObject.AddComponent<MoveByLerp>();
        moveByLerp.Init(initialPosition, EndStop, 0.15f);
    }
}
