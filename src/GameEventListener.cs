using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    public GameEvent Event;

    public UnityEvent Response;

    /// <summary>
    /// Registered only while enabled, and only when Event is set.
    /// </summary>
    private void OnEnable() { if (Event != null) Register(); }
    private void OnDisable() { if (Event != null) Unregister(); }

    public void Register() { Event.RegisterListener(this); }
    public void Unregister() { Event.UnregisterListener(this); }

    public void OnEventRaised() { Response.Invoke(); }

    public void AddListenerResponse(UnityAction callback)
    {
        // Creates Response on demand so listeners added from code can take callbacks.
        if (Response == null)
        {
            Response = new UnityEvent();
        }

        Response.AddListener(callback);
    }
}
