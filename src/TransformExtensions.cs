using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// The component on this object or on its nearest ancestor, or null.
    /// </summary>
    public static T FindFirstComponentInParent<T>(this Transform transform) where T : Component
    {
        for (Transform current = transform; current != null; current = current.parent)
        {
            T component = current.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// The component on this object, else on its children.
    /// </summary>
    public static T GetComponentOrInChildren<T>(this Transform transform) where T : Component
    {
        T component = transform.GetComponent<T>();
        return component != null ? component : transform.GetComponentInChildren<T>();
    }
}
