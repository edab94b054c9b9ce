/*
 * Shows the game-over menu on demand and hides it when ContinueController dispatches its continue
 * tag, through a Timer added for each hide and set with 0.5.
 */
using UnibusEvent;
using UnityEngine;

// Affiche le menu de GameOver
public class GameOverController : MonoBehaviour
{
    //Events
    [SerializeField]
    private GameObject container;

    void Start()
    {
        this.BindUntilDisable(
        $"{ContinueController.Identifier}{ContinueController.Event.CONTINUE}",
        (int result) =>
        {
            Hide();
        });
    }

    public void Display()
    {
        container.SetActive(true);
    }

    public void Hide()
    {
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() => {
            container.SetActive(false);
        }, 0.5f);
    }
}
