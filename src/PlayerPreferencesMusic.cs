using UnityEngine;

// Sauvegarde et récupère les données dans les préférences du joueur
public class PlayerPreferencesMusic : PlayerPreferences
{
    protected override void Init()
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // Sound is on (1) on first launch.
            PlayerPrefs.SetInt(key, 1);
        }
        data.Value = PlayerPrefs.GetInt(key) == 1;
    }

    protected override void OnEvent()
    {
        // Each trigger flips the setting and saves it.
        bool newValue = !data.Value;
        PlayerPrefs.SetInt(key, newValue ? 1 : 0);
        data.Value = newValue;
    }
}
