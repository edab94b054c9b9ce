/*
 * Routes the shape's trigger contacts to its ShapeController. A collider tagged ObstacleDone
 * reports a passed obstacle. A collider under an ObstacleController either starts a jump, when it
 * is tagged Jumper, or applies the effect of the obstacle's type. After an effect, the obstacle's
 * collider-disabling method is called: DisableAllObstaclesColliders for a metamorpher and
 * DisableCollidersAndMetamorphers for any other type.
 */
using UnityEngine;

public class ShapeInteractionController : MonoBehaviour
{
    ShapeController shapeController;

    // Start is called before the first frame update
    void Start()
    {
        shapeController = transform.FindFirstComponentInParent<ShapeController>();
    }

    void OnTriggerEnter(Collider collider)
    {
        // This check is not exclusive: an ObstacleDone collider under an ObstacleController also
        // goes through the obstacle handling below.
        if (collider.CompareTag("ObstacleDone"))
        {
            shapeController.DoneObstacle();
        }

        ObstacleController obstacleController = collider.transform.FindFirstComponentInParent<ObstacleController>();
        if (obstacleController != null)
        {
            // Jumper colliders only start the jump and leave the colliders enabled.
            if (collider.CompareTag("Jumper"))
            {
                shapeController.Jump(obstacleController);
            }
            else
            {
                bool disableRestMetamorphers = false;
                // Types without a case here still reach the collider-disabling step.
                switch (obstacleController.type)
                {
                    case ObstacleType.WALL:
                        // The wall is looked up from the collider's transform separately from the
                        // obstacle controller.
                        shapeController.TouchWall(collider.transform.FindFirstComponentInParent<WallController>());
                        break;
                    case ObstacleType.METAMORPHER:
                        shapeController.Metamorph();
                        disableRestMetamorphers = true;
                        break;
                    case ObstacleType.WALL_LIGHT_SPEED:
                        shapeController.TouchWallLightSpeed();
                        break;
                    case ObstacleType.INVERTER:
                        shapeController.Invert();
                        break;
                }

                if (disableRestMetamorphers)
                {
                    obstacleController.DisableAllObstaclesColliders();
                }
                else
                {
                    obstacleController.DisableCollidersAndMetamorphers();
                }
            }
        }
    }
}
