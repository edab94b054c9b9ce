/*
 * A shared bool asset whose value resets to defaultValue each time the asset is enabled.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Bool")]
public class BoolVariable : ScriptableObject
{
    [SerializeField]
    private bool value;
    public bool defaultValue;

    public bool Value { get => value; set => this.value = value; }

    private void OnEnable()
    {
        Value = defaultValue;
    }
}
