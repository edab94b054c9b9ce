/*
 * Switches which shape's skin picker is active. Change hides the previous picker, finds the picker
 * for the new shape among skinPickers, hands it to the buy/select button, then activates and
 * reinitialises it. OnEnable passes the current picker to the button again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopSkinPickersController : MonoBehaviour {
	[SerializeField] private List<ShapeDefinition> skinPickers = null;
	private ShopSkinPickerController currentSkinPickerController;
	private ShopSelectOrBuyButtonController selectOrBuyButtonController;

	private void Awake() {
		selectOrBuyButtonController = GetComponentInChildren<ShopSelectOrBuyButtonController>();
	}

	private void Start() {
		currentSkinPickerController = null;
	}

	private void OnEnable() {
		selectOrBuyButtonController.CurrentShopSkinPickerController = currentSkinPickerController;
	}

	public void Change(Shape type) {
		if (currentSkinPickerController != null) {
			currentSkinPickerController.gameObject.SetActive(false);
		}
		// Every Shape passed in needs a matching entry in skinPickers.
		currentSkinPickerController = skinPickers.Find((ShapeDefinition shapeDefinition) => {
			return shapeDefinition.shape == type;
		}).prefab.GetComponent<ShopSkinPickerController>();
		selectOrBuyButtonController.CurrentShopSkinPickerController = currentSkinPickerController;
		currentSkinPickerController.gameObject.SetActive(true);
		// Init runs after the button has subscribed, so the changed-skin event it fires updates
		// the button straight away.
		currentSkinPickerController.Init();
	}
}
