/*
 * Sets a layer on a GameObject and, by recursion over child transforms, on every descendant.
 */
using UnityEngine;

public static class LayerExtensions
{
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform t in gameObject.transform)
            SetLayerRecursively(t.gameObject, layer);
    }
}
