/*
 * Base for preference components. In Awake it adds a listener for the trigger event when one is
 * assigned, and then lets the subclass load its value in Init. Each raise of the trigger then
 * calls OnEvent.
 */
using UnityEngine;

// Sauvegarde et récupère les données dans les préférences du joueur
public abstract class PlayerPreferences : MonoBehaviour
{
    //Configuration
    [SerializeField]
    protected GameEvent trigger;
    [SerializeField]
    protected BoolVariable data;
    [SerializeField]
    protected string key;

    private void Awake()
    {
        AddListenerTrigger();
        Init();
    }

    protected abstract void Init();

    private void AddListenerTrigger()
    {
        if (trigger != null)
        {
            GameEventListener listener = gameObject.AddComponent<GameEventListener>();
            listener.Event = trigger;
            listener.Register();
            listener.AddListenerResponse(OnEvent);
        }
    }

    protected abstract void OnEvent();
}
