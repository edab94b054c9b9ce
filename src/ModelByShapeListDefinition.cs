/*
 * Asset that pairs each shape with a model definition, kept as a serializable list that is edited
 * in the Unity editor.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Shapes/Model By Shape Definition")]
public class ModelByShapeListDefinition : ScriptableObject
{
    //Serialized variables
    public List<ModelByShapeDefinition> definitions;

    [System.Serializable]
    public class ModelByShapeDefinition
    {
        public ShapeModelDefinition shapeModelDefinitionList;
        public Shape type;
    }
}
