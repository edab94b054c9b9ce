/*
 * Resume button handler that raises the closePause game event when it is pressed.
 */
using UnityEngine;

public class PauseResumeButtonController : MonoBehaviour {
	[SerializeField] private GameEvent closePause = null;

	public void DoAction() {
		closePause.Raise();
    }
}
