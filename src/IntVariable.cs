using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Int")]
public class IntVariable : ScriptableObject
{
    [SerializeField]
    private int value;
    public int defaultValue;

    public int Value { get => value; set => this.value = value; }

    /// <summary>
    /// Each time the asset is enabled, the value resets to defaultValue.
    /// </summary>
    private void OnEnable()
    {
        Value = defaultValue;
    }
}
