using UnibusEvent;
using UnityEngine;

/// <summary>
/// A press released far to the left or right of where it began is a swipe.
/// </summary>
public class InputController : MonoBehaviour
{
    public static string Identifier => "Input";

    public enum Event
    {
        SWIPE_LEFT,
        SWIPE_RIGHT
    }

    /// <summary>
    /// A tenth of the screen's width.
    /// </summary>
    public static float SwipeDistance => Screen.width / 10f;

    private Vector3 pressPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            float distance = Input.mousePosition.x - pressPosition.x;
            if (distance <= -SwipeDistance)
            {
                Unibus.DispatchTag(Identifier + Event.SWIPE_LEFT);
            }
            else if (distance >= SwipeDistance)
            {
                Unibus.DispatchTag(Identifier + Event.SWIPE_RIGHT);
            }
        }
    }
}
