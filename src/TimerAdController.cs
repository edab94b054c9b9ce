/*
 * Counts down from 5 in real seconds on a text label and raises the cancel event when the count
 * reaches 0. Each tick starts a new coroutine and stores its handle, so Stop halts the one that is
 * waiting.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TimerAdController : MonoBehaviour
{
    [SerializeField]
    private GameEvent continueCancel;
    [SerializeField]
    private TextMeshProUGUI textMesh;

    //Misc
    private Coroutine currentCoroutine;
    private int nbSeconds;

    void Start()
    {
        nbSeconds = 5;
        UpdateText();
        currentCoroutine = StartCoroutine(WaitAndUpdate());
    }

    private IEnumerator WaitAndUpdate()
    {
        // A realtime wait keeps counting while the time scale is 0.
        yield return new WaitForSecondsRealtime(1);
        nbSeconds--;
        if (nbSeconds == 0)
        {
            currentCoroutine = null;
            continueCancel.Raise();
            yield break;
        }
        UpdateText();

        currentCoroutine = StartCoroutine(WaitAndUpdate());
    }

    private void UpdateText()
    {
        textMesh.text = nbSeconds.ToString();
    }

    public void Stop()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
            currentCoroutine = null;
        }
    }
}
