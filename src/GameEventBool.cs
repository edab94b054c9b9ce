/*
 * Uses the same listener pattern as the basic event, but passes a bool and keeps the last raised
 * value in the public field.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Event/Bool")]
public class GameEventBool : ScriptableObject
{
    // List of GameEventBoolListener
    private List<GameEventBoolListener> eventListeners = new List<GameEventBoolListener>();

    public bool value;

    public void Raise(bool value)
    {
        // Stored before notifying, so a listener that reads value during its response sees the new
        // one.
        this.value = value;
        for (int i = eventListeners.Count - 1; i >= 0; i--)
        {
            eventListeners[i].OnEventRaised(value);
        }
    }

    public void RegisterListener(GameEventBoolListener listener)
    {
        // A listener that is already registered is not added twice.
        if (!eventListeners.Contains(listener))
            eventListeners.Add(listener);
    }

    public void UnregisterListener(GameEventBoolListener listener)
    {
        if (eventListeners.Contains(listener))
            eventListeners.Remove(listener);
    }
}
