/*
 * Loads a bool from player prefs into the shared variable at Awake, falling back to defaultValue
 * when the key is absent, and writes it back as 1 or 0 each time the trigger fires. Start raises
 * the trigger once, so the loaded value is saved at startup and every other listener of that
 * trigger reacts to it.
 */
using UnityEngine;

// Sauvegarde et récupère les données dans les préférences du joueur
public class PlayerPreferencesBool : MonoBehaviour
{
    //Configuration
    [SerializeField]
    private GameEvent trigger;
    [SerializeField]
    private BoolVariable data;
    [SerializeField]
    private string key;
    [SerializeField]
    private bool defaultValue;

    private void Awake()
    {
        AddListenerTrigger();
        data.Value = PlayerPrefs.HasKey(key) ? IntToBool(PlayerPrefs.GetInt(key)) : defaultValue;
    }

    private void Start()
    {
        if (trigger != null)
        {
            trigger.Raise();
        }
    }

    private void AddListenerTrigger()
    {
        if (trigger != null)
        {
            GameEventListener listener = gameObject.AddComponent<GameEventListener>();
            listener.Event = trigger;
            listener.Register();
            listener.AddListenerResponse(OnChange);
        }
    }

    private void OnChange()
    {
        PlayerPrefs.SetInt(key, BoolToInt(data.Value));
    }

    private int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }

    private bool IntToBool(int value)
    {
        // Any stored number other than 1 reads as false.
        return value == 1;
    }
}
