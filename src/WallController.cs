/*
 * Wall obstacle with a required shape that defaults to SPHERE. Fall sets the animator's fall flag
 * and notifies the listeners added through AddListenerFell, whose event is created on the first
 * subscription.
 */
using UnityEngine;
using UnityEngine.Events;

public class WallController : MonoBehaviour
{
    //Serialized atributes
    public Shape shape = Shape.SPHERE;

    //Private atributes
    private Animator animator;

    //Events
    private UnityEvent fell;

    private void Start()
    {
        animator = GetComponentInChildren<Animator>();
    }

    public void Fall()
    {
        animator.SetBool("fall", true);
        InvokeFell();
    }

    public void AddListenerFell(UnityAction callback)
    {
        if (fell == null)
        {
            fell = new UnityEvent();
        }

        fell.AddListener(callback);
    }

    private void InvokeFell()
    {
        // With no listeners the event was never created, and Fall only plays the animation.
        if (fell != null)
        {
            fell.Invoke();
        }
    }
}
