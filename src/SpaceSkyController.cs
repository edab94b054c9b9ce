/*
 * Drives the scrolling sky textures found under this object at Start: the STAR ultimate speeds
 * them up and its end slows them back down, a player failure stops them and a continue resumes
 * them. Ultimates of other shapes leave the speed alone.
 */
using UnibusEvent;
using UnityEngine;

public class SpaceSkyController : MonoBehaviour
{
    private ScrollingTexture[] scrollingTextures;

    private void Start()
    {
        scrollingTextures = GetComponentsInChildren<ScrollingTexture>();

        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            if (shape != Shape.STAR)
            {
                return;
            }

            ActivateLightSpeed(true);
        });

        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {
            var shape = shapeEndUltimateEvent.Shape;
            if (shape != Shape.STAR)
            {
                return;
            }

            ActivateLightSpeed(false);
        });


        this.BindUntilDisable<int>(PlayerController.Identifier + PlayerController.Event.FAIL, (_) =>
        {
            StopSkyScrolling();
        });

        this.BindUntilDisable<int>(ContinueController.Identifier + ContinueController.Event.CONTINUE, (_) =>
        {
            ResumeSkyScrolling();
        });
    }

    private void ActivateLightSpeed(bool begin)
    {
        foreach (var scrollingTexture in scrollingTextures)
        {
            // Doubling and then halving restores the speed, so 0.1 becomes 0.2 during the ultimate
            // and 0.1 after; begin and end must come in pairs to keep it.
            scrollingTexture.scrollSpeed *= (begin ? 2 : 0.5f);
        }
    }

    private void ResumeSkyScrolling()
    {
        foreach (var scrollingTexture in scrollingTextures)
        {
            scrollingTexture.Resume();
        }
    }

    private void StopSkyScrolling()
    {
        foreach (var scrollingTexture in scrollingTextures)
        {
            scrollingTexture.Stop();
        }
    }
}
