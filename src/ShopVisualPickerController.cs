/*
 * Moves the selection highlight toward a position by adding a new MoveUIByLerp on each call.
 */
using UnityEngine;

public class ShopVisualPickerController : MonoBehaviour {
    public void MoveTo(Vector3 position) {
        MoveUIByLerp moveUIByLerp = gameObject.AddComponent<MoveUIByLerp>();
        moveUIByLerp.Init(position, null, 0.1f, false);
    }
}
