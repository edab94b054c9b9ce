/*
 * Asset describing one skin: display name, model prefab and price.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Shapes/Model Definition")]
public class ShapeModelDefinition : ScriptableObject
{
    public string modelName;
    public GameObject prefab;
    public int price;
}
