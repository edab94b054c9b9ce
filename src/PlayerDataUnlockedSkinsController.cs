/*
 * Moves the unlocked-skins list between its shared variable and the save data, and returns the
 * passed object from Save.
 */
using UnityEngine;

public class PlayerDataUnlockedSkinsController : MonoBehaviour, IPlayerData
{
    [SerializeField]
    private UnlockedSkinsVariable unlockedSkins;

    public PlayerData Save(PlayerData playerData)
    {
        playerData.unlockedSkins = unlockedSkins.Value;
        return playerData;
    }

    public void Load(PlayerData playerData)
    {
        unlockedSkins.Value = playerData.unlockedSkins;
    }
}
