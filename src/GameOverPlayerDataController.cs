using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;
using UnityEngine.Analytics;

// Prend en compte le score pour augmenter l'argent du joueur
public class GameOverPlayerDataController : MonoBehaviour
{
    [Header("Events")]
    [SerializeField]
    private GameEvent changedNbCoins;
    [SerializeField]
    private BoolVariable isNewBestScore;

    [Header("Coins")]
    [SerializeField]
    private IntVariable nbCoins;
    [SerializeField]
    private IntVariable nbCoinsInGame;
    // The round's coins that a game over has already added to nbCoins.
    private int savedCoinsInGame;

    [Header("Score")]
    [SerializeField]
    private IntVariable scoreInGame;
    [SerializeField]
    private IntVariable bestScore;

    /// <summary>
    /// The flag is cleared at start so a previous round's record is not shown again, and the
    /// round's coins count from 0, each collected coin adding its value.
    /// </summary>
    void Start()
    {
        isNewBestScore.Value = false;
        nbCoinsInGame.Value = 0;
        this.BindUntilDisable(ShapeController.Identifier + ShapeController.Event.GET_COIN, (int value) => { nbCoinsInGame.Value += value; });
    }

    /// <summary>
    /// Coins and score are updated before changedNbCoins is raised, so listeners see the new
    /// values. Analytics go last.
    /// </summary>
    public void Save()
    {
        SaveCoins();
        SaveScore();
        changedNbCoins.Raise();
        SendAnalytics();
    }

    private void SaveCoins()
    {
        nbCoins.Value += nbCoinsInGame.Value - savedCoinsInGame;
        savedCoinsInGame = nbCoinsInGame.Value;
    }

    private void SaveScore()
    {
        // Strict comparison: equalling the record does not count as a new best score.
        if (bestScore.Value < scoreInGame.Value)
        {
            bestScore.Value = scoreInGame.Value;
            isNewBestScore.Value = true;
        }
    }

    //Analytics
    private void SendAnalytics()
    {
        Dictionary<string, object> achievement = new Dictionary<string, object>();
        achievement.Add("score", scoreInGame.Value);
        AnalyticsEvent.Custom("score", achievement);
    }

    private void OnDestroy()
    {
        // Sends queued analytics events when this object is destroyed.
        Analytics.FlushEvents();
    }
}
