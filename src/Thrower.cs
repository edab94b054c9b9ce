/*
 * Throws its object once: Start makes the Rigidbody dynamic with gravity, pushes it up and
 * sideways, and rotates it a quarter turn about z, firing done when the rotation finishes.
 */
using UnityEngine;
using UnityEngine.Events;

public class Thrower : MonoBehaviour
{
    private Rigidbody currentRigidbody;
    private UnityEvent done;
    private bool isLeft;

    public void AddListenerDone(UnityAction callback)
    {
        if (done == null)
        {
            done = new UnityEvent();
        }
        done.AddListener(callback);
    }

    private void InvokeDone()
    {
        if (done != null)
        {
            done.Invoke();
        }
    }

    public void Init(bool isLeft)
    {
        this.isLeft = isLeft;
    }

    private void Start()
    {
        currentRigidbody = GetComponent<Rigidbody>();
        currentRigidbody.isKinematic = false;
        currentRigidbody.useGravity = true;
        // The force is (-3000, 3000, 0) for left and (3000, 3000, 0) for right, and the matching z
        // rotation is +90 or -90 degrees.
        currentRigidbody.AddForce((isLeft ? -1 : 1) * 3000, 3000, 0);

        var rotateByLerp = gameObject.AddComponent<RotateByLerp>();
        rotateByLerp.Init(Quaternion.Euler(new Vector3(0, 0, (isLeft ? 1 : -1) * 90)), InvokeDone, 0.3f);
    }
}
