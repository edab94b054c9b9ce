/*
 * Shows the light-speed particle object while the STAR shape's ultimate runs: DO_ULTIMATE with
 * STAR activates it, END_ULTIMATE with STAR deactivates it, and other shapes are ignored.
 */
using UnityEngine;
using UnibusEvent;

public class LightSpeedContainerController : MonoBehaviour
{
    [SerializeField]
    private GameObject particlesLightSpeed;

    private void Start()
    {
        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            if (shape != Shape.STAR)
            {
                return;
            }

            Activate(true);
        });
        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {
            var shape = shapeEndUltimateEvent.Shape;
            if (shape != Shape.STAR)
            {
                return;
            }

            Activate(false);
        });
    }

    public void Activate(bool activate)
    {
        // Without a serialized reference, it falls back to the first child and keeps that child
        // for later calls.
        if (particlesLightSpeed == null)
        {
            particlesLightSpeed = transform.GetChild(0).gameObject;
        }
        if (particlesLightSpeed == null)
        {
            return;
        }
        particlesLightSpeed.SetActive(activate);
    }
}
