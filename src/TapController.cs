using UnibusEvent;
using UnityEngine;

/// <summary>
/// A press released near where it began is a tap, sent with the half of the screen it was on.
/// </summary>
public class TapController : MonoBehaviour
{
    public static string Identifier => "Tap";

    public enum Event
    {
        TAP
    }

    public enum TapDirection
    {
        LEFT,
        RIGHT
    }

    private Vector3 pressPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
        }
        // A release at the swipe distance or farther is InputController's swipe, not a tap.
        if (Input.GetMouseButtonUp(0) && Vector3.Distance(pressPosition, Input.mousePosition) < InputController.SwipeDistance)
        {
            var direction = Input.mousePosition.x < Screen.width / 2f ? TapDirection.LEFT : TapDirection.RIGHT;
            Unibus.Dispatch(Identifier + Event.TAP, direction);
        }
    }
}
