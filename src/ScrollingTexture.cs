using UnityEngine;

/// <summary>
/// While running, moves its renderer's texture offset by scrollSpeed per second.
/// </summary>
public class ScrollingTexture : MonoBehaviour
{
    public float scrollSpeed = 0.1f;

    private bool running = true;
    private Renderer textureRenderer;

    private void Start()
    {
        textureRenderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }
        textureRenderer.material.mainTextureOffset += new Vector2(0f, scrollSpeed * Time.deltaTime);
    }

    public void Stop()
    {
        running = false;
    }

    public void Resume()
    {
        running = true;
    }
}
