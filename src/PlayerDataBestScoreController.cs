/*
 * Copies the best score between its shared variable and the save data; Save writes into the passed
 * object and returns it.
 */
using UnityEngine;

public class PlayerDataBestScoreController : MonoBehaviour, IPlayerData
{
    [SerializeField]
    private IntVariable bestScore;

    public PlayerData Save(PlayerData playerData)
    {
        playerData.bestScore = bestScore.Value;
        return playerData;
    }

    public void Load(PlayerData playerData)
    {
        bestScore.Value = playerData.bestScore;
    }
}
