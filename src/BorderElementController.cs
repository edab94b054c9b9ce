/*
 * A landscape element that leaves by being thrown: stopping attaches a Thrower to the object
 * carrying its Rigidbody and reports completion when the throw's rotation ends.
 */
using UnityEngine;

public class BorderElementController : LandscapeElementController
{
    public bool isLeft;
    public bool IsLeft { get { return isLeft; } set { isLeft = value; } }
    private GameObject rigidbodyContainer;

    private void Start()
    {
        rigidbodyContainer = this.transform.GetComponentOrInChildren<Rigidbody>().gameObject;
    }

    public override void Stop()
    {
        var thrower = rigidbodyContainer.AddComponent<Thrower>();
        thrower.AddListenerDone(EndStop);
        thrower.Init(isLeft);
    }

    private void OnDestroy()
    {
        // Also signals when destroyed; LandscapeController ignores such calls once its count is
        // zero.
        EndStop();
    }

}
