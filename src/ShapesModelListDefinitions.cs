/*
 * Asset listing the skin models of each shape and resolving which one to use. GetShapeModel finds
 * the shape's entry and returns the model at the given index. When the index is -1, it uses the
 * index the unlocked-skins variable reports as selected. ShapeModel separately pairs a definition
 * with a shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShapeModel
{
    public ShapeModelDefinition definition;

    public Shape type;
}

[CreateAssetMenu(menuName = "Shapes/Model List Definition")]
public class ShapesModelListDefinitions : ScriptableObject
{
    //Serialized variables
    [SerializeField] private List<ShapesModelListDefinition> definitions;
    [SerializeField] private UnlockedSkinsVariable unlockedSkins;

    public ShapeModelDefinition GetShapeModel(Shape shape, int index = -1)
    {
        // Find returns the first entry of that type, so later duplicates are ignored; a shape with
        // no entry throws.
        var shapesModelListDefinition = definitions.Find(definition => definition.type == shape);
        if (shapesModelListDefinition == null)
        {
            throw new Exception("Could not find model of shape " + shape);
        }

        // -1 means use the selected skin; any other index is used as given.
        if (index == -1)
        {
            index = unlockedSkins.GetSelectedIndex(shape);
            // A selected index of -1 means no skin is available for the shape.
            if (index == -1)
            {
                throw new Exception("Missing skin of shape " + shape);
            }
        }

        return shapesModelListDefinition.shapeModelDefinitionList[index];
    }

    [Serializable]
    public class ShapesModelListDefinition
    {
        public List<ShapeModelDefinition> shapeModelDefinitionList;
        public Shape type;
    }
}
