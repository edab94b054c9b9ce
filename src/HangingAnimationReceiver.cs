/*
 * Forwards EndBounce calls to the HangingController found by FindFirstComponentInParent, which
 * then starts its floating animation.
 */
using UnityEngine;

public class HangingAnimationReceiver : MonoBehaviour
{
    private HangingController hangingController;

    private void Start()
    {
        hangingController = transform.FindFirstComponentInParent<HangingController>();
    }

    public void EndBounce()
    {
        hangingController.StartFloating();
    }
}
