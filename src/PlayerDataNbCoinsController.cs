/*
 * Copies the coin count between its shared variable and the save data, and returns the passed
 * object from Save.
 */
using UnityEngine;

public class PlayerDataNbCoinsController : MonoBehaviour, IPlayerData
{
    [SerializeField]
    private IntVariable nbCoins;

    public PlayerData Save(PlayerData playerData)
    {
        playerData.nbCoins = nbCoins.Value;
        return playerData;
    }

    public void Load(PlayerData playerData)
    {
        nbCoins.Value = playerData.nbCoins;
    }
}
