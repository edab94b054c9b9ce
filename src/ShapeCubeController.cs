/*
 * Cube shape whose ultimate turns it into a rock model. While it is a rock, a jump trigger before
 * a wall of another shape sets the animator's ultimate flag instead of jumping. Touching such a
 * wall knocks the wall down instead of failing, ends the ultimate, and shifts back to the original
 * model 0.4 seconds later.
 */
using UnityEngine;

public class ShapeCubeController : ShapeController
{
    private bool isRock;

    //Serialized variables
    [Header("Specific variables")]
    [SerializeField] private GameObject rockModelPrefab;
    [SerializeField] private GameEvent rockBrokeWall;

    private Timer currentTimerUltimate;

    protected override void Init()
    {
        currentShape = Shape.CUBE;
        isRock = false;
    }

    protected override void UltimateAction()
    {
        shapeShifterController.Shift(rockModelPrefab);
        isRock = true;
    }

    /// <summary>
    /// isRock is cleared before the base guard, so it is reset even when no ultimate was active.
    /// </summary>
    protected override void EndUltimate(bool naturally = false)
    {
        isRock = false;
        base.EndUltimate(naturally);
    }

    private void ShapeShiftToOriginal()
    {
        shapeShifterController.Shift(originalModelPrefab);
    }

    public override void Jump(ObstacleController obstacleController)
    {
        if (isRock && obstacleController.type == ObstacleType.WALL)
        {
            WallController wall = obstacleController.gameObject.GetComponent<WallController>();
            // A wall that matches the cube's shape is jumped as usual.
            if (currentShape != wall.shape)
            {
                currentAnimator.SetBool("ultimate", true);
                return;
            }
        }

        base.Jump(obstacleController);
    }

    public override void TouchWall(WallController wallController)
    {
        if (isRock)
        {
            // A rock touching a wall that matches does nothing: no fall and no fail.
            if (currentShape != wallController.shape)
            {
                rockBrokeWall.Raise();
                wallController.Fall();

                // The ultimate ends at once, but the model swap back is delayed through a Timer
                // component.
                EndUltimate();
                Timer timer = gameObject.AddComponent<Timer>();
                timer.Init(ShapeShiftToOriginal, 0.4f);
            }
        }
        else
        {
            base.TouchWall(wallController);
        }
    }
}
