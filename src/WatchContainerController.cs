using System.Collections;
using UnityEngine;

// Affiche un écran de chargement et attend de pouvoir lancer la pub. Affiche un menu d'erreur si le téléphone n'est pas connecté à internet
public class WatchContainerController : MonoBehaviour
{
    [SerializeField]
    private GameObject watchContainer;
    [SerializeField]
    private GameObject loadingContainer;
    [SerializeField]
    private GameObject noInternetContainer;
    [SerializeField]
    private GameEvent watchAd;

    private Coroutine currentChecker;

    /// <summary>
    /// Shows loading while the connection check runs. After 7 seconds without an answer, the
    /// no-internet panel appears instead.
    /// </summary>
    public void OnWatch()
    {
        watchContainer.SetActive(false);
        loadingContainer.SetActive(true);

        currentChecker = StartCoroutine(InternetChecker.CheckInternetConnection(
            (bool isConnected) =>
            {
                // A null handle means the check was cancelled or timed out, so a late result is
                // ignored.
                if (currentChecker == null)
                {
                    return;
                }
                else
                {
                    loadingContainer.SetActive(false);
                    if (isConnected)
                    {
                        watchAd.Raise();
                    }
                    else
                    {
                        noInternetContainer.SetActive(true);
                    }
                    currentChecker = null;
                }
            }
        ));

        // The timeout uses scaled time, unlike the countdown. It keeps running after the check
        // ends and then finds the handle null or another check's.
        StartCoroutine(CancelAfterSeconds(7, currentChecker));
    }

    private IEnumerator CancelAfterSeconds(int nbSeconds, Coroutine checker)
    {
        yield return new WaitForSeconds(nbSeconds);
        if (currentChecker != null && currentChecker == checker)
        {
            CancelChecker();
            loadingContainer.SetActive(false);
            noInternetContainer.SetActive(true);
        }
    }

    private void CancelChecker()
    {
        StopCoroutine(currentChecker);
        currentChecker = null;
    }

    /// <summary>
    /// Only stops a running check and leaves the panels as they are.
    /// </summary>
    public void OnCancel()
    {
        if (currentChecker != null)
        {
            CancelChecker();
        }
    }
}
