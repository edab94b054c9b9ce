/*
 * Moves the player between fixed lanes in response to tap and swipe messages. Lane positions are
 * copied from the configured transforms at start, and the player begins on lane index 1. Each
 * accepted input steps one lane, clamps at the ends and starts a 0.1-second MoveByLerp toward that
 * lane. Input is ignored after a player failure until a continue message arrives, and a MOVE tag
 * is sent only when the lane actually changed.
 */
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;

public class PlayerMoveController : MonoBehaviour
{
    //Serialized variables
    [SerializeField] private Transform[] playerPositions;

    //Private variables
    private bool canMove;
    /// <summary>
    /// Index into playerPositionsStatic.
    /// </summary>
    private int currentPlayerPositionIndex;
    /// <summary>
    /// World positions are captured at Start, so moving the marker transforms afterwards does not
    /// change the lanes.
    /// </summary>
    private List<Vector3> playerPositionsStatic;

    //Getters
    public static string Identifier => "PlayerMove";

    //Events
    public enum Event
    {
        MOVE
    }

    // Start is called before the first frame update
    void Start()
    {
        canMove = true;
        // Starting at 1 assumes at least two lane transforms; with three lanes this is the middle
        // one.
        currentPlayerPositionIndex = 1;

        playerPositionsStatic = new List<Vector3>();
        foreach (var playerTransform in playerPositions)
        {
            playerPositionsStatic.Add(playerTransform.transform.position);
        }

        this.BindUntilDisable(PlayerController.Identifier + PlayerController.Event.FAIL,
            (int _) => { Stop(); });
        this.BindUntilDisable(ContinueController.Identifier + ContinueController.Event.CONTINUE,
            (int _) => { Resume(); });

        this.BindUntilDisable(TapController.Identifier + TapController.Event.TAP,
            (TapController.TapDirection tapDirection) => { PlayerTapped(tapDirection); });
        this.BindUntilDisable(InputController.Identifier + InputController.Event.SWIPE_LEFT,
            (int _) => { Move(false); });
        this.BindUntilDisable(InputController.Identifier + InputController.Event.SWIPE_RIGHT,
            (int _) => { Move(true); });
    }

    private void Stop()
    {
        canMove = false;
    }

    private void Resume()
    {
        canMove = true;
    }

    private void PlayerTapped(TapController.TapDirection direction)
    {
        if (!canMove)
        {
            return;
        }
        
        int previousIndex = currentPlayerPositionIndex;

        if (direction == TapController.TapDirection.LEFT)
        {
            currentPlayerPositionIndex--;
        }
        else
        {
            currentPlayerPositionIndex++;
        }

        // Example: with three lanes and the index at 2, a right tap gives 3, which is clamped back
        // to 2. A lerp toward the same lane is still added, but no MOVE tag is sent.
        currentPlayerPositionIndex = Mathf.Clamp(currentPlayerPositionIndex, 0, playerPositionsStatic.Count - 1);

        //Transition to lane

        MoveByLerp moveByLerp = gameObject.AddComponent<MoveByLerp>();
        // Every accepted input adds a new MoveByLerp component to this object.
        moveByLerp.Init(playerPositionsStatic[currentPlayerPositionIndex], null, 0.1f, false);

        if (previousIndex != currentPlayerPositionIndex)
        {
            Unibus.DispatchTag(Identifier + Event.MOVE);
        }
    }

    /// <summary>
    /// Swipe counterpart of PlayerTapped, with the same blocking, clamping, lerp and MOVE rules.
    /// </summary>
    public void Move(bool right)
    {
        if (!canMove)
        {
            return;
        }
        
        int previousIndex = currentPlayerPositionIndex;

        currentPlayerPositionIndex += right ? 1 : -1;
        currentPlayerPositionIndex = Mathf.Clamp(currentPlayerPositionIndex, 0, playerPositionsStatic.Count - 1);

        //Transition to lane

        MoveByLerp moveByLerp = gameObject.AddComponent<MoveByLerp>();
        moveByLerp.Init(playerPositionsStatic[currentPlayerPositionIndex], null, 0.1f, false);

        if (previousIndex != currentPlayerPositionIndex)
        {
            Unibus.DispatchTag(Identifier + Event.MOVE);
        }
    }
}
