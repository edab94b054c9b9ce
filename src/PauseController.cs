/*
 * Freezes game time and shows the pause panel after half a second, timed by an UnscaledTimer.
 * Hiding waits the same delay, then closes the panel and restores the earlier time scale.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {
	[SerializeField] private GameObject container = null;
	private bool isDisplayed;
	private float timeScaleBefore;

	private void Start() {
		isDisplayed = false;
	}

	public void Display() {
		if (isDisplayed) {
			return;
		}
		// The current scale is saved so Hide can restore it rather than a fixed 1.
		timeScaleBefore = Time.timeScale;
		Time.timeScale = 0f;
		UnscaledTimer unscaledTimer = gameObject.AddComponent<UnscaledTimer>();
		unscaledTimer.Init(() => {
			container.SetActive(true);
		}, 0.5f);
		isDisplayed = true;
    }

	public void Hide() {
		UnscaledTimer unscaledTimer = gameObject.AddComponent<UnscaledTimer>();
		unscaledTimer.Init(() => {
			container.SetActive(false);
			Time.timeScale = timeScaleBefore;
		}, 0.5f);
		isDisplayed = false;
	}
}
