/*
 * Raises the assigned game event when its public Raise is called.
 */
using UnityEngine;

public class GameEventRaiser : MonoBehaviour
{
    [SerializeField]
    private GameEvent eventToRaise;

    public void Raise()
    {
        eventToRaise.Raise();
    }
}
