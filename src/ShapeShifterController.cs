/*
 * Replaces the child model with a new prefab instance, switches the exposed Animator to the new
 * model's, and then notifies listeners. Before any shift, the Animator is this object's own,
 * fetched in Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShapeShifterController : MonoBehaviour
{
    public GameObject model;
    Animator animator;

    public Animator Animator => animator;

    UnityEvent shifted;

    public void AddListenerShifted(UnityAction callback)
    {
        // The event is created lazily, so shifting before any listener is added invokes nothing.
        if (shifted == null) shifted = new UnityEvent();
        shifted.AddListener(callback);
    }

    void InvokeShifted()
    {
        if (shifted != null)
        {
            shifted.Invoke();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }


    /// <summary>
    /// プレイヤーのモデルを変更する
    /// </summary>
    /// <param name="modelPrefab"></param>
    public void Shift(GameObject modelPrefab)
    {
        var m = Instantiate(modelPrefab);
        m.transform.SetParent(transform);
        m.transform.position = transform.position;

        // With no model assigned, nothing is destroyed and the instance simply becomes the model.
        if (model != null) Destroy(model);

        model = m;
        // If the new model has no Animator, this becomes null.
        animator = model.GetComponent<Animator>();

        InvokeShifted();
    }

}
