using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Recursively sets the enabled state of every collider on this GameObject.
    /// </summary>
    public static void SetCollisionRecursively(this GameObject gameObject, bool tf)
    {
        // Includes this object but skips inactive children. Only 3D Collider is touched, so
        // Collider2D components are left as they are.
        var cols = gameObject.GetComponentsInChildren<Collider>();

        foreach (var col in cols)
        {
            col.enabled = tf;
        }
    }

    /// <summary>
    /// Gets component
    /// </summary>
    public static T Get<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Gets components
    /// </summary>
    public static T[] GetAll<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponents<T>();
    }

    /// <summary>
    /// Helper of GameObject.GetComponent<T>() != null in extension form.
    /// </summary>
    public static bool Has<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent<T>() != null;
    }

    /// <summary>
    /// Adds only when none is found, so repeated calls return the same component.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();

        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }

        return component;
    }
}
