using UnityEngine;

public static class VisualExtensions
{
    /// <summary>
    /// Recursively sets the enabled state of every renderer on this GameObject.
    /// </summary>
    public static void SetVisualRecursively(this GameObject gameObject, bool tf)
    {
        // Includes this object. Renderers on inactive children are skipped and keep their state.
        var rends = gameObject.GetComponentsInChildren<Renderer>();

        foreach (var rend in rends)
        {
            rend.enabled = tf;
        }
    }
}
