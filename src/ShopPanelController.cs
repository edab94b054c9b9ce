/*
 * Shows the shop panel after delayBeforeOpening seconds by adding a new Timer component on each
 * Open call; Exit hides the panel immediately.
 */
using UnityEngine;

public class ShopPanelController : MonoBehaviour {
    [SerializeField] private GameObject container = null;
    [SerializeField] private float delayBeforeOpening = 0f;

    public void Open() {
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() => {
            container.SetActive(true);
        }, delayBeforeOpening);
    }

    public void Exit() {
        container.SetActive(false);
    }
}
