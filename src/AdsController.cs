/*
 * Shows a rewarded video ad once the ad service reports the placement ready, and raises an event
 * only when the viewer watched it to the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;

// Pub
public class AdsController : MonoBehaviour
{
    [SerializeField]
    private GameEvent triggerOnAdFinished;

    private string gameId = "YOUR_GAME_ID";
    string placementId = "rewardedVideo";

    void Start()
    {
        Monetization.Initialize(gameId, false);
    }

    public void ShowAd()
    {
        StartCoroutine(WaitForAd());
    }

    private IEnumerator WaitForAd()
    {
        // Checks once per frame and keeps waiting for as long as the placement is not ready.
        while (!Monetization.IsReady(placementId))
        {
            yield return null;
        }

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show(AdFinished);
        }
    }

    private void AdFinished(ShowResult result)
    {
        // Skipped or failed views raise nothing.
        if (result == ShowResult.Finished)
        {
            triggerOnAdFinished.Raise();
        }
    }
}
