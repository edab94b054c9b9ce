/*
 * Base behaviour for the player's shape. It applies the selected skin, plays jumps started by
 * obstacles, decides failure on wall contact, and runs an ultimate ability whose effect each
 * subclass supplies through Init and UltimateAction. An ultimate requested mid-jump is deferred to
 * EndJump. Ultimates are refused while one is active, after a metamorph starts, and once
 * destruction has begun. State changes are broadcast both as Unibus messages keyed by Identifier
 * plus Event and as GameEvent assets.
 */
using UnibusEvent;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Payload of the END_ULTIMATE message. IsNatural is true only when a subclass's timer ends the
/// ultimate, and false when Fail, Metamorph or the cube's wall break ends it.
/// </summary>
public class ShapeEndUltimateEvent
{
    private Shape shape;
    private bool isNatural;

    public ShapeEndUltimateEvent(Shape shape, bool isNatural)
    {
        this.shape = shape;
        this.isNatural = isNatural;
    }

    public Shape Shape => shape;

    public bool IsNatural => isNatural;
}

public abstract class ShapeController : MonoBehaviour
{
    //Protected variables
    protected PlayerController playerController;
    protected Animator currentAnimator;
    protected Shape currentShape;
    protected ShapeShifterController shapeShifterController;
    /// <summary>
    /// Model of the selected skin, kept so that a subclass can shift back to it after an ultimate.
    /// </summary>
    protected GameObject originalModelPrefab;

    //Serialized variables
    [Header("Shared variables")]
    [SerializeField] private ShapesModelListDefinitions shapesModelListDefinitions;
    /// <summary>
    /// When set, the first skin application leaves the animator out of the jump state.
    /// </summary>
    [SerializeField] private bool skipJumpOnFirstApply;
    [SerializeField] private GameEvent doUltimate;
    [SerializeField] private GameEvent endUltimate;
    [SerializeField] private GameEvent doneObstacle;

    //Private variables
    private bool isBeingDestroyed;
    private bool isMetamorphing;
    private bool isInUltimate;
    /// <summary>
    /// Set when an ultimate is requested mid-jump and consumed by EndJump.
    /// </summary>
    private bool ultimateAfterJump;

    //Getters
    public static string Identifier => "Shape";

    /// <summary>
    /// Reads the cached animator, so this is accurate only if the animator has been updated after
    /// the latest shift.
    /// </summary>
    protected bool IsJumping => currentAnimator.GetBool("jump");

    //Events
    public enum Event
    {
        JUMP,
        GET_COIN,
        DO_ULTIMATE,
        END_ULTIMATE,
        DONE_OBSTACLE
    };

    // Start is called before the first frame update
    void Start()
    {
        playerController = transform.FindFirstComponentInParent<PlayerController>();

        shapeShifterController = GetComponent<ShapeShifterController>();
        // Keeps currentAnimator pointing at the model the shifter last produced.
        shapeShifterController.AddListenerShifted(UpdateCurrentAnimator);

        isBeingDestroyed = false;
        isMetamorphing = false;
        isInUltimate = false;
        ultimateAfterJump = false;

        // Init must run before FirstApplySkin, because the skin lookup uses the currentShape that
        // each subclass sets in Init.
        Init();
        FirstApplySkin();

        // Ultimate requests from the UI are ignored once this shape is being destroyed.
        this.BindUntilDisable(UIClickableUltimateIconController.Identifier + UIClickableUltimateIconController.Event.DO_ULTIMATE, (int _) =>
        {
            if (isBeingDestroyed)
            {
                return;
            }

            Ultimate();
        });
        this.BindUntilDisable(ContinueController.Identifier + ContinueController.Event.CONTINUE,
            (int _) => { Resume(); });
    }

    private void Resume()
    {
        currentAnimator.SetBool("fail", false);
    }

    //Virtual methods
    protected abstract void Init();

    private void FirstApplySkin()
    {
        originalModelPrefab = shapesModelListDefinitions.GetShapeModel(currentShape).prefab;
        shapeShifterController.Shift(originalModelPrefab);
        // The Animator is taken from this object's children after the shift.
        currentAnimator = GetComponentInChildren<Animator>();
        if (!skipJumpOnFirstApply)
        {
            currentAnimator.SetBool("jump", true);
            // Normalized time 0.3 starts the jump clip partway through.
            currentAnimator.Play("Jump", -1, 0.3f);
        }
    }

    public virtual void Jump(ObstacleController obstacleController)
    {
        // Restarts the clip from time 0, even if a jump is already playing.
        currentAnimator.Play("Jump", -1, 0);
        currentAnimator.SetBool("jump", true);

        Unibus.DispatchTag(Identifier + Event.JUMP);
    }

    public virtual void EndJump()
    {
        currentAnimator.SetBool("jump", false);

        // A deferred ultimate fires only if it is still allowed. If it is not allowed, the flag
        // stays set and is retried at the next EndJump.
        if (ultimateAfterJump && CanUltimate())
        {
            Ultimate();
            ultimateAfterJump = false;
        }
    }

    public virtual void TouchWall(WallController wallController)
    {
        // A wall whose shape matches passes; any other shape fails.
        if (currentShape != wallController.shape)
        {
            Fail();
        }
    }

    public void TouchWallLightSpeed()
    {
        Fail();
    }

    public void Fail()
    {
        // Clears a pending ultimate so that it cannot fire at a later EndJump. EndUltimate does
        // nothing when no ultimate is active.
        ultimateAfterJump = false;

        playerController.Fail();
        EndUltimate();
    }

    public virtual void Invert()
    {
        Unibus.DispatchTag(ObstacleController.Identifier + ObstacleController.Event.INVERT);
    }

    public virtual void Metamorph()
    {
        EndUltimate();
        // Set after the ultimate ends and never cleared here, so this controller refuses ultimates
        // from then on. PlayerController.Metamorph then destroys it.
        isMetamorphing = true;
        playerController.Metamorph();
    }

    private void Ultimate()
    {
        if (!CanUltimate())
        {
            return;
        }

        // Example: a UI request during a jump only sets ultimateAfterJump, and the ultimate starts
        // when the animation calls EndJump.
        if (IsJumping)
        {
            ultimateAfterJump = true;
        }
        else
        {
            DoUltimate();
        }
    }

    private void DoUltimate()
    {
        // The subclass effect runs before isInUltimate is set and before the DO_ULTIMATE message
        // is sent.
        UltimateAction();
        isInUltimate = true;

        Unibus.Dispatch(Identifier + Event.DO_ULTIMATE, currentShape);
        doUltimate.Raise();
    }

    protected abstract void UltimateAction();

    protected virtual void EndUltimate(bool naturally = false)
    {
        // This guard means a second call, such as Fail after a timer has already ended the
        // ultimate, sends nothing.
        if (!isInUltimate)
        {
            return;
        }

        isInUltimate = false;
        
        ShapeEndUltimateEvent shapeEndUltimateEvent = new ShapeEndUltimateEvent(currentShape, naturally);
        Unibus.Dispatch(Identifier + Event.END_ULTIMATE, shapeEndUltimateEvent);
        endUltimate.Raise();
    }

    /// <summary>
    /// Empty hook that subclasses may override.
    /// </summary>
    public virtual void EndUltimateAnimation()
    {
    }

    public void DoneObstacle()
    {
        Unibus.DispatchTag(Identifier + Event.DONE_OBSTACLE);
        doneObstacle.Raise();
    }

    //Private methods
    private void UpdateCurrentAnimator()
    {
        currentAnimator = shapeShifterController.Animator;
    }

    protected bool CanUltimate()
    {
        return !isInUltimate && !isMetamorphing && !isBeingDestroyed;
    }

    public void Destroy()
    {
        isBeingDestroyed = true;
        // The flag is set first so that callbacks arriving before the object is gone see it. The
        // call resolves to Object.Destroy because of its argument, not to this method.
        Destroy(gameObject);
    }
}
