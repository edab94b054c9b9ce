/*
 * On trigger contact with a CoinController found from the collider's transform, collects that coin
 * and broadcasts GET_COIN with the coin's value.
 */
using UnibusEvent;
using UnityEngine;

public class ShapeCoinColliderController : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        CoinController coinController = collider.transform.FindFirstComponentInParent<CoinController>();
        if (coinController != null)
        {
            coinController.Get();
            Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.GET_COIN, coinController.GetValue());
        }
    }
}
