using UnityEngine;

/// <summary>
/// Pairs a shape with the prefab to use for it.
/// </summary>
[System.Serializable]
public class ShapeDefinition
{
    public Shape shape;
    public GameObject prefab;
}
