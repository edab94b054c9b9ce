/*
 * Swaps the background landscape each time the player metamorphoses. A METAMORPH event records the
 * new shape and tells the current LandscapeController to stop; when that landscape reports it is
 * over, ChangeLandscape instantiates the prefab listed for the recorded shape under this object
 * and subscribes to the new landscape's end, so the cycle repeats for every change.
 */
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public LandscapeController landscapeController;

    public List<ShapeDefinition> landscapeByShape;
    private Shape currentShape;

    private void Start()
    {
        landscapeController.AddListenerOver(ChangeLandscape);
        this.BindUntilDisable<Shape>(PlayerController.Identifier + PlayerController.Event.METAMORPH, shape =>
        {
            currentShape = shape;
            StopCurrentLandscape();
        });
    }

    private void StopCurrentLandscape()
    {
        landscapeController.Stop();
    }

    private void ChangeLandscape()
    {
        var prefab = landscapeByShape.Find(shapeDefinition => shapeDefinition.shape == currentShape).prefab;
        if (prefab == null)
        {
            return;
        }
        var instance = Instantiate(prefab);
        instance.transform.SetParent(transform);
        instance.name = prefab.name;
        landscapeController = instance.GetComponent<LandscapeController>();
        landscapeController.AddListenerOver(ChangeLandscape);
    }
}
