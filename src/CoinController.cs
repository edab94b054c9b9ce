/*
 * A coin whose look comes from a type-to-material list, whose second object is shown while a
 * pyramid ultimate is active, and which on pickup spawns a floating "+value" text and destroys
 * itself. Init must run before Start, which reads the type to show sparkles. Double keeps the
 * second object, its material and the doubling flag in step.
 */
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;

public class CoinController : MonoBehaviour
{
    /// <summary>
    /// If a type has no entry, the lookup in Init returns null and Init throws when it reads the
    /// material.
    /// </summary>
    public List<CoinDefinition> coinDefinitions;

    public GameObject first;
    public GameObject second;

    public GameObject prefabFadingText;

    [SerializeField]
    private GameObject sparklesEffect;

    private bool isDoubling;

    private CoinType type;

    private Material currentMaterial;

    public void Init(CoinType type, bool doubling = false)
    {
        this.type = type;
        // currentMaterial is not set yet here, so the ApplyCurrentMaterial call at the end of Init
        // is what colours the second object.
        Double(doubling);
        HandleUltimates();
        this.currentMaterial = coinDefinitions.Find(coinDefinition => coinDefinition.type == type).material;
        ApplyCurrentMaterial();
    }

    private void Start()
    {
        HandleSparkles();
    }

    private void HandleUltimates()
    {
        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            if (shape == Shape.PYRAMID)
            {
                Double(true);
            }
        });
        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {
            var shape = shapeEndUltimateEvent.Shape;
            if (shape == Shape.PYRAMID)
            {
                Double(false);
            }
        });
    }

    private void HandleSparkles()
    {
        if (type == CoinType.GOLD)
        {
            this.sparklesEffect.SetActive(true);
        }
    }

    private void ApplyCurrentMaterial()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            // sharedMaterial assigns the material asset itself, not a per-renderer copy.
            renderer.sharedMaterial = currentMaterial;
        }
    }

    private void Double(bool begin)
    {
        // Without a second object the coin never doubles its value.
        if (second == null)
        {
            return;
        }
        second.SetActive(begin);
        ApplyCurrentMaterial();
        isDoubling = begin;
    }

    public void Get()
    {
        GameObject fading = Instantiate(prefabFadingText);
        fading.transform.SetParent(null);
        fading.transform.position = transform.position;
        FadingTextController controller = fading.GetComponentInChildren<FadingTextController>();
        // The value is read before Destroy, so a doubled gold coin shows "+6".
        controller.Init("+" + GetValue());
        Destroy();
    }

    public int GetValue()
    {
        int value = 0;
        switch (type)
        {
            case CoinType.BRONZE:
                value = 1;
                break;
            case CoinType.SILVER:
                value = 2;
                break;
            case CoinType.GOLD:
                value = 3;
                break;
        }
        // For example, silver while doubling gives 2 * 2 = 4.
        return value * (isDoubling ? 2 : 1);
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }

    [System.Serializable]
    public class CoinDefinition
    {
        public CoinType type;
        public Material material;
    }

    public enum CoinType
    {
        BRONZE,
        SILVER,
        GOLD,
    }
}
