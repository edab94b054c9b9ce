using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Steps through nbItems skins with its next and previous controls, kept within them, and tells
/// its listeners the new index.
/// </summary>
public class CarouselView : MonoBehaviour
{
    [SerializeField]
    private int nbItems;

    private int index;
    private UnityEvent<int> changedIndex;

    public void AddListenerChangedIndex(UnityAction<int> callback)
    {
        if (changedIndex == null)
        {
            changedIndex = new UnityEvent<int>();
        }
        changedIndex.AddListener(callback);
    }

    public void Next()
    {
        ChangeIndex(index + 1);
    }

    public void Previous()
    {
        ChangeIndex(index - 1);
    }

    private void ChangeIndex(int newIndex)
    {
        newIndex = Mathf.Clamp(newIndex, 0, nbItems - 1);
        if (newIndex == index)
        {
            return;
        }
        index = newIndex;
        if (changedIndex != null)
        {
            changedIndex.Invoke(index);
        }
    }
}
