using System.Collections.Generic;
using UnityEngine;

// Sauvegarde et récupère les données du joueur dans les préférences du joueur
public class PlayerPreferencesPlayerData : MonoBehaviour
{
    //Configuration
    [SerializeField]
    private List<GameEvent> triggers;
    [SerializeField]
    private string key;

    /// <summary>
    /// Hands the saved data, or a new PlayerData on first launch, to every IPlayerData beside or
    /// under this object before any Start reads it.
    /// </summary>
    private void Awake()
    {
        PlayerData playerData = PlayerPrefs.HasKey(key) ? JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString(key)) : new PlayerData();
        foreach (IPlayerData data in GetComponentsInChildren<IPlayerData>())
        {
            data.Load(playerData);
        }
        foreach (GameEvent trigger in triggers)
        {
            GameEventListener listener = gameObject.AddComponent<GameEventListener>();
            listener.Event = trigger;
            listener.Register();
            listener.AddListenerResponse(Save);
        }
    }

    private void Save()
    {
        PlayerData playerData = new PlayerData();
        foreach (IPlayerData data in GetComponentsInChildren<IPlayerData>())
        {
            playerData = data.Save(playerData);
        }
        PlayerPrefs.SetString(key, playerData.ToString());
    }
}
