/*
 * Drives the shop's buy/select button for whichever skin picker is current. It subscribes to that
 * picker's skin-change event and works out whether the shown skin is locked, selectable or already
 * selected. It then sets the button's label and colour to match. Pressing the button buys a locked
 * skin when there are enough coins, which unlocks it, selects it and deducts the price. For an
 * owned skin it only selects it, and each case raises its own event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSelectOrBuyButtonController : MonoBehaviour {
	private enum ShopButtonState {
		LOCKED,
		SELECTABLE,
		SELECTED,
	}

	[Header("Events")]
	[SerializeField] private GameEvent unlockedASkin = null;
	[SerializeField] private GameEvent selectedASkin = null;

	[Header("Variables")]
	[SerializeField] private UnlockedSkinsVariable unlockedSkins = null;
	[SerializeField] private ShapesModelListDefinitions shapesModelList = null;
	[SerializeField] private IntVariable nbCoins = null;
	
	[Header("Colors")]
	[SerializeField] private Color colorLocked = default;
	[SerializeField] private Color colorSelectable = default;
	[SerializeField] private Color colorSelected = default;

	private ShopButtonState shopButtonState;
	private ShopSkinPickerController currentShopSkinPickerController = null;
	private Image image;
	private TextMeshProUGUI textMesh;

	public ShopSkinPickerController CurrentShopSkinPickerController {
		get { return currentShopSkinPickerController; }
		// Setting a picker subscribes UpdateContent to its skin-change event, so the button
		// refreshes whenever that picker announces a change. Assigning null clears the current
		// picker without subscribing anything.
		set {
			if (value != null) {
				value.AddListenerChangedSkin(UpdateContent);
			}
			currentShopSkinPickerController = value;
		}
	} 

	private void Start() {
		image = GetComponent<Image>();
		textMesh = GetComponentInChildren<TextMeshProUGUI>();
	}

	private void ChangeColor() {
		switch (shopButtonState) {
			case ShopButtonState.LOCKED:
				image.color = colorLocked;
				break;
			case ShopButtonState.SELECTABLE:
				image.color = colorSelectable;
				break;
			case ShopButtonState.SELECTED:
				image.color = colorSelected;
				break;
		}
	}

	/// <summary>
	/// The value appears only in the LOCKED state, where it holds the price, so 50 gives "BUY :
	/// 50". The other states ignore it.
	/// </summary>
	private void ChangeText(int value = -1) {
		switch (shopButtonState) {
			case ShopButtonState.LOCKED:
				textMesh.text = "BUY : " + value;
				break;
			case ShopButtonState.SELECTABLE:
				textMesh.text = "SELECT";
				break;
			case ShopButtonState.SELECTED:
				textMesh.text = "SELECTED";
				break;
		}
	}

	private void UpdateContent() {
		// Unity's bool conversion also treats a destroyed picker as absent, so both cases skip the
		// update.
		if (!currentShopSkinPickerController) {
			return;
		}
		Shape type = currentShopSkinPickerController.Type;
		int currentIndex = currentShopSkinPickerController.CurrentIndex;
		bool isSelected = unlockedSkins.GetSelectedIndex(type) == currentIndex;
		// A locked skin shows its price from the shape model list even if its index matches the
		// selected one. An unlocked skin shows SELECTED or SELECT depending on that match.
		if (unlockedSkins.IsLocked(type, currentIndex)) {
			shopButtonState = ShopButtonState.LOCKED;
			ChangeText(shapesModelList.GetShapeModel(type, currentIndex).price);
		} else {
			shopButtonState = isSelected ? ShopButtonState.SELECTED : ShopButtonState.SELECTABLE;
			ChangeText();
		}
		ChangeColor();
	}

	/// <summary>
	/// Expects a current picker to have been set. Pressing while the shown skin is already selected
	/// does nothing.
	/// </summary>
	public void DoAction() {
		Shape type = currentShopSkinPickerController.Type;
		int currentIndex = currentShopSkinPickerController.CurrentIndex;
		bool isSelected = unlockedSkins.GetSelectedIndex(type) == currentIndex;
		if (isSelected) {
			return;
		}
		int price = shapesModelList.GetShapeModel(type, currentIndex).price;		
		if (unlockedSkins.IsLocked(type, currentIndex)) {
			// With too few coins nothing changes: 30 coins against a price of 50 leaves the skin
			// locked. With 50 coins the skin is unlocked and selected, and the balance drops to 0.
			if (nbCoins.Value >= price) {
				unlockedSkins.Unlock(type, currentIndex);
				unlockedSkins.Select(type, currentIndex);
				nbCoins.Value -= price;
				unlockedASkin.Raise();
			}
		} else {
			unlockedSkins.Select(type, currentIndex);
			selectedASkin.Raise();
		}
		// Refreshes the button so it shows SELECTED right after a purchase or selection.
		UpdateContent();
	}
}
