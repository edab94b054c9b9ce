using System.Collections.Generic;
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

    [Header("Score")]
    [SerializeField]
    private IntVariable scoreInGame;
    [SerializeField]
    private IntVariable bestScore;

    /// <summary>
    /// The flag is cleared at start so a previous round's record is not shown again.
    /// </summary>
    void Start()
    {
        isNewBestScore.Value = false;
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
        // Coins accumulate, so calling Save twice adds the round's coins twice.
        nbCoins.Value += nbCoinsInGame.Value;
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
