using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unlocked skins of every shape, loaded from PlayerData; each question is answered by the
/// shape's own UnlockedSkins entry.
/// </summary>
[CreateAssetMenu(menuName = "Variable/Unlocked Skins")]
public class UnlockedSkinsVariable : ScriptableObject
{
    [SerializeField]
    private List<UnlockedSkins> value;

    public List<UnlockedSkins> Value { get => value; set => this.value = value; }

    private UnlockedSkins Get(Shape shape)
    {
        return value.Find(unlockedSkins => unlockedSkins.type == shape);
    }

    public bool IsLocked(Shape shape)
    {
        return Get(shape).IsLocked();
    }

    public bool IsLocked(Shape shape, int index)
    {
        return Get(shape).IsLocked(index);
    }

    public int GetSelectedIndex(Shape shape)
    {
        return Get(shape).selectedIndex;
    }

    public void Unlock(Shape shape, int index)
    {
        Get(shape).Unlock(index);
    }

    public void Select(Shape shape, int index)
    {
        Get(shape).Select(index);
    }
}
