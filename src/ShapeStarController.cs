/*
 * Star shape whose ultimate has no effect of its own, only a Timer that ends it naturally after
 * 8.6 seconds.
 */
using UnityEngine;

public class ShapeStarController : ShapeController
{
    protected override void Init()
    {
        currentShape = Shape.STAR;
    }

    protected override void UltimateAction()
    {
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() => { EndUltimate(true); }, 8.6f);
    }
}
