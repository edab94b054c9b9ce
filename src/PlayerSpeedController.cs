/*
 * Sets the current animator's run and jump speed parameters from a level number. The level follows
 * the game's level-change message, is reset to 0 on player failure, and is reapplied after each
 * metamorph and skin shift.
 */
using UnibusEvent;
using UnityEngine;

public class PlayerSpeedController : MonoBehaviour
{
    //Private variables
    private PlayerController playerController;
    public int level;

    // Start is called before the first frame update
    void Start()
    {
        playerController = GetComponent<PlayerController>();
        level = 0;
        playerController.AddMetamorphedListener(() => { UpdateSpeed(); });
        
        this.BindUntilDisable(GameController.Identifier + GameController.Event.CHANGE_LEVEL,
            (int level) => { this.level = level; UpdateSpeed(); });
        // Only resets the number; the animator keeps its old speeds until UpdateSpeed next runs.
        this.BindUntilDisable(PlayerController.Identifier + PlayerController.Event.FAIL,
            (int _) => { this.level = 0; });
    }

    public void UpdateSpeed()
    {
        // Both speeds are linear in level. Example: at level 10, runSpeed is 0.052*10+1.44 = 1.96
        // and jumpSpeed is 0.04*10+1.18 = 1.58.
        playerController.CurrentAnimator.SetFloat("runSpeed", 0.052f * level + 1.44f);
        playerController.CurrentAnimator.SetFloat("jumpSpeed", 0.04f * level + 1.18f);
    }
}
