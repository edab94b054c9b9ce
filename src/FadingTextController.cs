using TMPro;
using UnityEngine;

/// <summary>
/// Shows a short text that floats up and goes away with the floating text object it belongs to.
/// </summary>
public class FadingTextController : MonoBehaviour
{
    public void Init(string text)
    {
        GetComponentInChildren<TextMeshPro>().text = text;
        GameObject floatingText = transform.root.gameObject;
        var moveByLerp = floatingText.AddComponent<MoveByLerp>();
        moveByLerp.Init(floatingText.transform.position + Vector3.up, () => Destroy(floatingText), 0.5f);
    }
}
