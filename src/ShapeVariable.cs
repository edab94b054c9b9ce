using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Shape")]
public class ShapeVariable : ScriptableObject
{
    [SerializeField]
    private Shape value;
    public Shape defaultValue;

    public Shape Value { get => value; set => this.value = value; }

    /// <summary>
    /// Each time the asset is enabled, the value resets to defaultValue.
    /// </summary>
    private void OnEnable()
    {
        Value = defaultValue;
    }
}
