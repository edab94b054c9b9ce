/*
 * Serializable save data: the best score, the coin count and, for each shape, which skin indexes
 * are unlocked and which one is selected; ToString returns it as JSON through JsonUtility.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnlockedSkins
{
    public Shape type;
    public List<int> indexes;
    public int selectedIndex;

    public UnlockedSkins(Shape type, List<int> indexes, int selectedIndex)
    {
        this.type = type;
        this.indexes = indexes;
        this.selectedIndex = selectedIndex;
    }

    public bool IsLocked()
    {
        // A shape with no unlocked index counts as locked as a whole; new data starts pyramid and
        // star this way.
        return indexes.Count == 0;
    }

    public bool IsLocked(int index)
    {
        return !indexes.Contains(index);
    }

    public void Unlock(int index)
    {
        if (IsLocked(index))
        {
            indexes.Add(index);
        }
    }

    public void Select(int index)
    {
        this.selectedIndex = index;
    }
}

[System.Serializable]
public class PlayerData
{
    public int bestScore;
    public int nbCoins;
    public List<UnlockedSkins> unlockedSkins;

    public PlayerData()
    {
        bestScore = 0;
        nbCoins = 0;
        // New data unlocks and selects skin 0 of sphere and cube; pyramid and star have nothing
        // unlocked and select -1.
        unlockedSkins = new List<UnlockedSkins>
        {
            new UnlockedSkins(Shape.SPHERE, new List<int>{0}, 0),
            new UnlockedSkins(Shape.CUBE, new List<int>{0}, 0),
            new UnlockedSkins(Shape.PYRAMID, new List<int>(), -1),
            new UnlockedSkins(Shape.STAR, new List<int>(), -1)
        };
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }
}
