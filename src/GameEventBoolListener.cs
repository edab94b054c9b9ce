/*
 * A component that subscribes to a bool event while enabled and forwards each raised value to its
 * UnityEvent response.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventBoolListener : MonoBehaviour
{
    public GameEventBool Event;

    [System.Serializable]
    public class UnityEventBool : UnityEvent<bool>
    {
        public bool value;
    }

    public UnityEventBool Response;

    private void OnEnable() { if (Event != null) Register(); }
    private void OnDisable() { if (Event != null) Unregister(); }

    public void Register() { Event.RegisterListener(this); }
    public void Unregister() { Event.UnregisterListener(this); }

    public void OnEventRaised(bool value) { Response.Invoke(value); }

    /// <summary>
    /// Creates the response when it is null, so callbacks can be added from code to a component
    /// that was added at runtime.
    /// </summary>
    public void AddListenerResponse(UnityAction<bool> callback)
    {
        if(Response == null)
        {
            Response = new UnityEventBool();
        }

        Response.AddListener(callback);
    }
}
