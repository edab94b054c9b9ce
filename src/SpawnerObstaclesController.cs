/*
 * Spawner subclass that gives each spawned obstacle group the state to build for: the player's
 * last metamorphed shape, whether an ultimate is active, and whether obstacles are inverted.
 * Unibus messages bound in Init keep that state current. Objects a group reports as instantiated
 * are forwarded to this spawner's own listeners.
 */
using UnibusEvent;
using UnityEngine;
using UnityEngine.Events;

public class SpawnerObstaclesController : SpawnerSubscriber
{
    private ObstacleEvent instantiedObstacle;
    private bool isInverted;
    private bool isInUltimate;
    /// <summary>
    /// Keeps the enum default until the first METAMORPH message; it is not read from the player at
    /// start.
    /// </summary>
    private Shape currentPlayerShape;

    protected override void Init()
    {
        isInverted = false;

        this.BindUntilDisable(ObstacleController.Identifier + ObstacleController.Event.INVERT, (int _) => { Invert(); });
        this.BindUntilDisable(PlayerController.Identifier + PlayerController.Event.METAMORPH, (Shape shape) => { ChangePlayerShape(shape); });
        this.BindUntilDisable(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, (Shape shape) => { isInUltimate = true; });
        this.BindUntilDisable(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE,
            (ShapeEndUltimateEvent shapeEndUltimateEvent) => { isInUltimate = false; });
    }

    private void Invert()
    {
        // Each INVERT message toggles the flag, so two inverters cancel out.
        isInverted = !isInverted;
    }

    private void ChangePlayerShape(Shape shape)
    {
        currentPlayerShape = shape;
    }

    public void AddListenerInstantiatedObstacle(UnityAction<GameObject> callback)
    {
        if (instantiedObstacle == null)
        {
            instantiedObstacle = new ObstacleEvent();
        }

        instantiedObstacle.AddListener(callback);
    }

    private void InvokeInstantiatedObstacle(GameObject instance)
    {
        if (instantiedObstacle != null)
        {
            instantiedObstacle.Invoke(instance);
        }
    }

    protected override void HandleInstance(GameObject instance)
    {
        ObstaclesController obstaclesController = instance.GetComponent<ObstaclesController>();
        // The listener is attached before Init, so any instantiation reported from within Init is
        // also forwarded.
        obstaclesController.AddListenerInstantiated(InvokeInstantiatedObstacle);

        obstaclesController.Init(currentPlayerShape, isInUltimate, isInverted);
    }
}
