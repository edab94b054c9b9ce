/*
 * Connects the shop's shape tabs to the highlight and the skin pickers. Each child tab reports a
 * pick by its index. Picking a tab moves the visual highlight onto it, switches the skin pickers
 * to that tab's shape and unpicks every other tab.
 */
using UnityEngine;

public class ShopShapePickerController : MonoBehaviour {
	private ShopShapeToPickController[] shapesToPick;
	private ShopVisualPickerController shopVisualPicker;
	private ShopSkinPickersController shopSkinPickersController;

	private void Awake() {
		// Children are gathered in Awake so that Start can wire them up, and the array order
		// defines the indices passed to Pick.
		shapesToPick = GetComponentsInChildren<ShopShapeToPickController>();
		shopVisualPicker = GetComponentInChildren<ShopVisualPickerController>();
		shopSkinPickersController = GetComponentInChildren<ShopSkinPickersController>();
	}

	private void Start() {
		for (int i = 0; i < shapesToPick.Length; i++) {
			// The index is copied on each pass so every lambda keeps its own index instead of
			// sharing the single loop variable.
			int localI = i;
			ShopShapeToPickController shapeToPick = shapesToPick[i];
			shapeToPick.AddListenerPicked(() => Pick(localI));
		}
	}

	private void Pick(int index) {
		for (int i = 0; i < shapesToPick.Length; i++) {
			ShopShapeToPickController shapeToPick = shapesToPick[i];
			if (i == index) {
				RectTransform rectTransform = shapeToPick.GetComponent<RectTransform>();
				shopVisualPicker.MoveTo(rectTransform.position);
				shopSkinPickersController.Change(shapeToPick.Type);
			} else {
				shapeToPick.Unpick();
			}
		}
	}
}
