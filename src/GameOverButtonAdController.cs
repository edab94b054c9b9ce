/*
 * Button handlers for the game-over ad: one raises the watch-ad event, and the other dispatches a
 * continue tag on the bus and raises the continue event.
 */
using UnibusEvent;
using UnityEngine;

// Bouton pour continuer après avoir vu la pub
public class GameOverButtonAdController : MonoBehaviour
{
    public enum Event { CONTINUE }
    public static string Identifier => "GameOverResumeAd";

    [SerializeField]
    private GameEvent continueAfterAd;
    [SerializeField]
    private GameEvent watchAd;

    public void WatchAd()
    {
        watchAd.Raise();
    }

    public void OnAdFinished()
    {
        Unibus.DispatchTag($"{Identifier}{GameOverButtonAdController.Event.CONTINUE}");
        continueAfterAd.Raise();
    }
}
