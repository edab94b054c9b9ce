/*
 * A scriptable event asset that keeps a list of registered listeners and calls each one when
 * raised.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Event/Basic")]
public class GameEvent : ScriptableObject
{
    // List of GameEventListener
    private List<GameEventListener> eventListeners = new List<GameEventListener>();

    public void Raise()
    {
        // Walks the list backwards, so a listener that unregisters itself during its response does
        // not make the loop skip the next one.
        for (int i = eventListeners.Count - 1; i >= 0; i--)
        {
            eventListeners[i].OnEventRaised();
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        if (!eventListeners.Contains(listener))
            eventListeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener listener)
    {
        if (eventListeners.Contains(listener))
            eventListeners.Remove(listener);
    }
}
