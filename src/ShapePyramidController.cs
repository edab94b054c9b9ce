/*
 * Pyramid shape whose ultimate has no effect of its own, only a Timer that ends it naturally after
 * 8 seconds.
 */
using UnityEngine;

public class ShapePyramidController : ShapeController
{
    protected override void Init()
    {
        currentShape = Shape.PYRAMID;
    }

    protected override void UltimateAction()
    {
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() => { EndUltimate(true); }, 8);
    }
}
