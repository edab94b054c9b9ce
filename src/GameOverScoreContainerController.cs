using UnityEngine;

// Affiche le conteneur score du menu GameOver, et soit score ou bestScore selon la valeur de nouveau record
public class GameOverScoreContainerController : MonoBehaviour
{
    [SerializeField]
    private BoolVariable isNewBestScore;
    [SerializeField]
    private GameObject scoreObject;
    [SerializeField]
    private GameObject bestScoreObject;

    /// <summary>
    /// Runs on every enable and turns on bestScore after a record, otherwise score. Save must
    /// already have run.
    /// </summary>
    private void OnEnable()
    {
        if (isNewBestScore.Value)
        {
            bestScoreObject.SetActive(true);
            scoreObject.SetActive(false);
        }
        else
        {
            scoreObject.SetActive(true);
            bestScoreObject.SetActive(false);
        }
    }
}
