/*
 * Coordinates the end of one landscape: Stop tells each active LandscapeElementController on or
 * below this object to stop and counts their completions. When all have reported, it fires the
 * over event and destroys the landscape object.
 */
using UnityEngine;
using UnityEngine.Events;

public class LandscapeController : MonoBehaviour
{
    private UnityEvent over;
    private int nbElementsToStop;

    public void AddListenerOver(UnityAction callback)
    {
        if (over == null)
        {
            over = new UnityEvent();
        }
        over.AddListener(callback);
    }

    public void Stop()
    {
        var landscapeElements = transform.GetComponentsInChildren<LandscapeElementController>();
        nbElementsToStop = landscapeElements.Length;
        if (nbElementsToStop == 0)
        {
            Over();
        }

        foreach (var landscapeElement in landscapeElements)
        {
            // Subscribes before calling Stop so that elements which finish synchronously are still
            // counted.
            landscapeElement.AddListenerStop(LandscapeElementStopped);
            landscapeElement.Stop();
        }
    }

    private void LandscapeElementStopped()
    {
        // The guard ignores calls after the count has reached zero, such as those from elements
        // being destroyed.
        if (nbElementsToStop > 0)
        {
            nbElementsToStop--;
            if (nbElementsToStop == 0)
            {
                Over();
            }
        }
    }

    public void Over()
    {
        over.Invoke();
        Destroy(gameObject);
    }
}
