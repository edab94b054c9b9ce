using UnityEngine;

/// <summary>
/// Lets animation events on the model reach the ShapeController in a parent object.
/// </summary>
public class ShapeAnimationReceiver : MonoBehaviour
{
    private ShapeController shapeController;

    // Start is called before the first frame update
    void Start()
    {
        shapeController = transform.FindFirstComponentInParent<ShapeController>();
    }

    public void EndJump()
    {
        shapeController.EndJump();
    }
}
