/*
 * Drives one shape choice in the shop. Callers register listeners, Pick fires them and sets the
 * animator's "pick" flag, and Unpick clears it. With pickOnEnable set, each enable adds a Timer
 * that calls Pick after 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopShapeToPickController : MonoBehaviour
{
    [SerializeField]
    private Shape type;
    [SerializeField]
    private bool pickOnEnable = false;

    private Animator animator;

    private UnityEvent picked;

    public Shape Type
    {
        get {
            return type;
        }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if (pickOnEnable == true)
        {
            Timer timer = gameObject.AddComponent<Timer>();
            timer.Init(Pick, 0.1f);
        }
    }

    public void AddListenerPicked(UnityAction callback)
    {
        // The event is created only when the first listener is added, so Pick skips invoking it
        // until then.
        if (picked == null)
        {
            picked = new UnityEvent();
        }
        picked.AddListener(callback);
    }

    public void Pick() {
        if (picked != null)
        {
            picked.Invoke();
        }
        animator.SetBool("pick", true);
    }

    public void Unpick() {
        animator.SetBool("pick", false);
    }
}
