/*
 * Retry button that restores normal time speed and reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseRetryButtonController : MonoBehaviour {
	public void DoAction() {
		Time.timeScale = 1f;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
