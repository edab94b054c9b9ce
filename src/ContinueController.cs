/*
 * Decides what follows a player fail. The first fail opens the continue menu through a Timer set
 * with Display and 0.6, and any later fail goes straight to game over. Continuing hides the menu
 * and announces it both as a bus tag and as a game event; cancelling hides the menu and shows game
 * over.
 */
using UnibusEvent;
using UnityEngine;

// Affiche le menu pour continuer ou stopper la partie
public class ContinueController : MonoBehaviour
{
    public enum Event { CONTINUE }
    /// <summary>
    /// Listeners bind to this identifier with the enum name appended, which gives the tag
    /// ContinueControllerCONTINUE.
    /// </summary>
    public static string Identifier => $"{nameof(ContinueController)}";

    //Events
    [SerializeField]
    private GameObject container;
    [SerializeField]
    private GameEvent continueAfterAd;
    [SerializeField]
    private GameEvent watchAd;
    [SerializeField]
    private GameEvent displayGameOver;

    //Misc
    private bool alreadyContinued;
    private bool gameOver;

    void Start()
    {
        alreadyContinued = false;
        this.BindUntilDisable(
            $"{PlayerController.Identifier}{PlayerController.Event.FAIL}",
            (int result) =>
            {
                if (alreadyContinued)
                {
                    DisplayGameOver();
                }
                else
                {
                    Timer timer = gameObject.AddComponent<Timer>();
                    timer.Init(Display, 0.6f);
                }
            }
        );
    }

    public void Display()
    {
        container.SetActive(true);
    }
    public void Hide()
    {
        container.SetActive(false);
    }

    public void ContinueAfterAd()
    {
        // Marks the single continue as used, so the next fail goes to game over, and clears
        // gameOver so that game over can be shown again.
        alreadyContinued = true;
        gameOver = false;
        Hide();
        Unibus.DispatchTag($"{Identifier}{ContinueController.Event.CONTINUE}");
        continueAfterAd.Raise();
    }

    public void Cancel()
    {
        Hide();
        DisplayGameOver();
    }

    private void DisplayGameOver()
    {
        // A fail sends FAIL twice, but the round ends in one game over.
        if (!gameOver)
        {
            gameOver = true;
            displayGameOver.Raise();
        }
    }
}
