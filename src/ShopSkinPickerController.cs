/*
 * Tracks which skin of one shape the carousel is showing and announces changes. A carousel index
 * change updates CurrentIndex, and both index changes and Init fire the changedSkin listeners. The
 * buy/select button relies on these listeners to refresh itself. Init also reapplies the lock
 * state of every skin controller from unlockedSkins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShopSkinPickerController : MonoBehaviour {
	[SerializeField] private Shape type = default;
	[SerializeField] private List<ShopSkinController> skinControllers = null;
	[SerializeField] private UnlockedSkinsVariable unlockedSkins = null;
	private CarouselView carouselView;
	private int currentIndex;
	/// <summary>
	/// Created lazily by AddListenerChangedSkin and null until then, so InvokeChangedSkin checks it
	/// first.
	/// </summary>
	private UnityEvent changedSkin;

	public Shape Type { get { return type; } }
	public int CurrentIndex { get { return currentIndex; } }

	private void Awake() {
		carouselView = GetComponent<CarouselView>();
	}

	private void Start() {
		// The index starts at 0 before the carousel listener is attached.
		ChangeIndex(0);
		carouselView.AddListenerChangedIndex(ChangeIndex);
		Init();
	}

	public void Init() {
		UpdateSkinsLockness();
		InvokeChangedSkin();
	}

    public void UpdateSkinsLockness() {
		for (int i = 0; i < skinControllers.Count; i++) {
			ShopSkinController skinController = skinControllers[i];
			// List position i serves as the skin index in unlockedSkins, so skinControllers has to
			// follow the shape's skin order.
			skinController.Init(unlockedSkins.IsLocked(type, i));
		}
	}

	public void AddListenerChangedSkin(UnityAction callback) {
		if (changedSkin == null) {
			changedSkin = new UnityEvent();
		}
		changedSkin.AddListener(callback);
	}

	private void InvokeChangedSkin() {
		if (changedSkin != null) {
			changedSkin.Invoke();
		}
	}

	private void ChangeIndex(int index) {
		currentIndex = index;
		InvokeChangedSkin();
	}
}
