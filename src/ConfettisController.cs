/*
 * Turns on the confetti effect when called, but only if the shared new-best-score flag is set;
 * otherwise it does nothing.
 */
using UnityEngine;

// Affiche des confettis si nouveau record
public class ConfettisController : MonoBehaviour
{
    [SerializeField]
    private BoolVariable isNewBestScore;
    [SerializeField]
    private GameObject effect;

    public void DisplayIfNewBestScore()
    {
        if (isNewBestScore.Value)
        {
            effect.SetActive(true);
        }
    }
}
