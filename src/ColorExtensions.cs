/*
 * Extension helpers that copy a Color with a new alpha, or write a Color32's RGB channels as hex
 * text.
 */
using UnityEngine;

public static class ColorExtensions {

    public static Color WithAlpha(this Color color, float alpha) {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public static string ToHex(this Color32 color) {
        // Each channel becomes two uppercase hex digits and alpha is left out, so (255, 128, 0)
        // gives "#FF8000".
        return "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }
}
