using UnityEngine;

// Sauvegarde et récupère les données dans les préférences du joueur
public class PlayerPreferencesTutorial : PlayerPreferences
{
    protected override void Init()
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // The tutorial starts as not done (0).
            PlayerPrefs.SetInt(key, 0);
        }
        data.Value = PlayerPrefs.GetInt(key) == 1;
    }

    protected override void OnEvent()
    {
        // One-way: the event marks the tutorial done and never clears it.
        PlayerPrefs.SetInt(key, 1);
        data.Value = true;
    }
}
